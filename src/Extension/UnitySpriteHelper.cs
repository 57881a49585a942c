using UnityEngine;

namespace Extension
{
    /// <summary>
    /// Animation and sprite helpers of UISliderRange's chips and max marker.
    /// </summary>
    public static class UnitySpriteHelper
    {
        /// <summary>
        /// Plays the named state through the object's UICustomAnimator, else its Animator.
        /// </summary>
        public static void PlayAnim(GameObject go, string anim)
        {
            var custom = go.GetComponent<UICustomAnimator>();
            if (custom != null)
            {
                custom.Play(anim);
                return;
            }
            var animator = go.GetComponent<Animator>();
            if (animator != null)
            {
                animator.Play(anim);
            }
        }

        /// <summary>
        /// Shows or hides every UISprite on the object and its active children.
        /// </summary>
        public static void SetSpriteVisible(GameObject go, bool visible)
        {
            foreach (UISprite sprite in go.GetComponentsInChildren<UISprite>())
            {
                sprite.enabled = visible;
            }
        }

        /// <summary>
        /// Replays the object's animation from its start: enabling it again restarts its Animator
        /// and its enable-driven tweens.
        /// </summary>
        public static void Anim(GameObject go)
        {
            go.SetActive(false);
            go.SetActive(true);
        }
    }
}
