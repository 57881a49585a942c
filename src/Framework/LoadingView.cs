/*
 * Loading screen that reacts to update-process messages dispatched through OnMessage.
 * update_message and update_failed events supply the progress text and bar value. Checking_Update
 * hides the view, and update_complete destroys its GameObject. On extract_confirm it builds a
 * confirmation dialog from a Resources prefab and keeps the coroutine carried by the event. That
 * coroutine starts only when the player confirms; cancelling quits the application.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Debug = UnityEngine.Debug;

namespace Framework
{
    public class LoadingView : ClosableView, IMessage
    {
        private UILabel loadingText;
        private UIProgressBar progressBar;

        private Transform confirmView;
        private UILabel messageLabel;
        private UIButton cancelButton;
        private UIButton submitButton;
        private UILabel titleLabel;
        private UILabel cancelLabel;
        private UILabel submitLabel;

        /// <summary>
        /// Static, so the pending routine is shared by all LoadingView instances and outlives a
        /// destroyed view.
        /// </summary>
        private static IEnumerator pendingRoutine;

        void Start()
        {
            loadingText = transform.Find("LoadingText").GetComponent<UILabel>();
            progressBar = transform.Find("ProgressBar").GetComponent<UIProgressBar>();

            // The view starts hidden, and the message cases below switch it back on. Start must
            // run before any update message arrives, because those cases use loadingText and
            // progressBar.
            gameObject.SetActive(false);
        }

        public void OnMessage(IEventData<string> message)
        {
            switch (message.eventKey)
            {
                case "extract_confirm":
                    // A new dialog is instantiated for each extract_confirm message, and the
                    // fields below are pointed at the newest one.
                    confirmView = Instantiate(Resources.Load("ConfirmView") as GameObject, this.transform).transform;
                    if (confirmView == null) return;
                    messageLabel = confirmView.Find("LbMessage").GetComponent<UILabel>();
                    titleLabel = confirmView.Find("LbTitle").GetComponent<UILabel>();
                    cancelButton = confirmView.Find("BtnCancel").GetComponent<UIButton>();
                    submitButton = confirmView.Find("BtnSubmit").GetComponent<UIButton>();

                    cancelLabel = cancelButton.transform.Find("Label").GetComponent<UILabel>();
                    submitLabel = submitButton.transform.Find("Label").GetComponent<UILabel>();

                    if (messageLabel != null)
                    {
                        messageLabel.text = UITextUtils.Get("首次进入游戏需要初始化游戏资源,此过程不需要消耗流量");
                    }
                    if (titleLabel != null)
                    {
                        titleLabel.text = UITextUtils.Get("系统提示");
                    }
                    if (cancelLabel != null)
                    {
                        cancelLabel.text = UITextUtils.Get("取消");
                    }
                    if (submitLabel != null)
                    {
                        submitLabel.text = UITextUtils.Get("确认");
                    }

                    // The listeners are attached to the buttons of the dialog just created, so
                    // every dialog routes its buttons to the same two handlers.
                    EventDelegate.Add(cancelButton.onClick, OnCancelClick);
                    EventDelegate.Add(submitButton.onClick, OnSubmitClick);

                    // The event is expected to be an EventData<string, IEnumerator> whose
                    // eventData holds the routine to run after confirmation.
                    EventData<string, IEnumerator> ev = message.GetMessage<EventData<string, IEnumerator>>();
                    ShowConfirm(ev.eventData);

                    gameObject.SetActive(true);
                    break;
                case "Checking_Update":
                    gameObject.SetActive(false);
                    break;
                case "update_message":
                case "update_failed":
                    // eventData1 becomes the label text and eventData2 the progress bar value.
                    EventData<string, string, float> updateEvent = message.GetMessage<EventData<string, string, float>>();

                    loadingText.text = updateEvent.eventData1;
                    progressBar.value = updateEvent.eventData2;

                    gameObject.SetActive(true);
                    break;
                case "update_complete":
                    // Destroying the view's own GameObject also ends any coroutine that
                    // OnSubmitClick started on it.
                    Destroy(base.gameObject);
                    break;
            }

        }

        public void ShowConfirm(IEnumerator co)
        {
            // A null routine keeps the one stored earlier.
            if (co != null)
            {
                pendingRoutine = co;
            }
            var tPos = confirmView.localPosition;
            // Z is reset to 0 so the dialog sits on the UI plane. The tween then scales it from
            // its current scale to 1 over 0.15 seconds with an overshooting OutBack ease.
            tPos.z = 0;
            confirmView.localPosition = tPos;
            confirmView.DOScale(1.0f, 0.15f).SetEase(Ease.OutBack);
        }

        private void OnCancelClick()
        {
            confirmView.gameObject.SetActive(false);
            // Application.Quit has no effect inside the Unity editor.
            Application.Quit();
        }

        private void OnSubmitClick()
        {
            confirmView.gameObject.SetActive(false);
            // The routine runs on this view, so its lifetime is tied to this GameObject.
            StartCoroutine(pendingRoutine);
        }

    }

}
