/*
 * Switches the start screen's backgrounds in response to view messages. Lobby entry and exit
 * toggle between the login and lobby backgrounds. The more-game messages swap the lobby and
 * more-game backgrounds by position rather than by activation. Selection messages are accepted but
 * change nothing.
 */
using UnityEngine;

namespace Framework
{
    public class StartView : ClosableView, IMessage
    {
        private GameObject loginBackground;
        private GameObject lobbyBackground;
        private Transform moreGameBackground;

        void Start()
        {
            loginBackground = transform.Find("LoginBackground").gameObject;
            lobbyBackground = transform.Find("LobbyBackground").gameObject;
            // Find returns null when the child is absent. Only this background is checked before
            // use, so the other two children must exist.
            moreGameBackground = transform.Find("MoreGameBackground");
        }

        public void OnMessage(IEventData<string> message)
        {
            switch (message.eventKey)
            {
                case "enter_lobby":
                    SwitchBackground(true);
                    break;
                case "exit_lobby":
                    SwitchBackground(false);
                    break;
                case "enter_selections":
                    break;
                case "exit_selections":
                    break;
                case "show_more_game":
                    ShowMoreGame(true);
                    break;
                case "hide_more_game":
                    ShowMoreGame(false);
                    break;
            }
        }

        private void SwitchBackground(bool isLobby)
        {
            // After each call exactly one of the two backgrounds is active.
            loginBackground.SetActive(!isLobby);
            lobbyBackground.SetActive(isLobby);
        }

        private void ShowMoreGame(bool isShow)
        {
            if (moreGameBackground != null)
            {
                if (isShow)
                {
                    // Both objects stay active; the hidden one is pushed to z 100000, and the
                    // shown one returns to the local origin.
                    lobbyBackground.transform.localPosition = new Vector3(0, 0, 100000);
                    moreGameBackground.transform.localPosition = new Vector3(0, 0, 0);
                }
                else
                {
                    lobbyBackground.transform.localPosition = new Vector3(0, 0, 0);
                    moreGameBackground.transform.localPosition = new Vector3(0, 0, 100000);
                }

            }
        }
    }
}
