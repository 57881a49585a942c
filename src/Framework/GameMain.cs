using UnityEngine;

namespace Framework
{
    /// <summary>
    /// The scene's start: the behaviour that creates the manager stack.
    /// </summary>
    public class GameMain : MonoBehaviour
    {
        void Awake()
        {
            AppSystem.Start(gameObject);
        }
    }
}
