/*
 * Counts a UILabel's number from nowNumber toward targetNumber over duration seconds and writes it
 * in the format chosen by numberType; callers set targetNumber and duration directly, and Reset
 * returns everything to zero.
 */
using UnityEngine;
using Extension;


[RequireComponent(typeof(UILabel))]
public class UILbNumAnim : MonoBehaviour
{
    /// <summary>
    /// 最终要显示的数字
    /// </summary>
    public long targetNumber = 0;
    /// <summary>
    /// 当前显示的数字
    /// </summary>
    public long nowNumber = 0;

    /// <summary>
    /// 目标数字个数小于当前数字个数的，需要用它补齐
    /// </summary>
    public string placeholder;

    public enum NumberType
    {
        ByKMB,
        ByComma,
        FixedTwelveDigits,
        Placeholder,
        None,
    }
    public NumberType numberType = NumberType.ByComma;

    //复原时间
    public float duration = 0f;
    private UILabel label;

    void Awake()
    {
        label = GetComponent<UILabel>();
        Reset();
    }

    // Update is called once per frame
    void Update()
    {
        if (nowNumber == targetNumber)
            return;

        // Each frame covers the fraction deltaTime / remaining duration of the remaining gap: from
        // 0 to 1000 with duration 1 and deltaTime 0.1, duration becomes 0.9 and the number rises
        // by 111. When no more than one frame remains, or duration was 0, it snaps to the target.
        duration -= Time.deltaTime;
        if (duration > Time.deltaTime && nowNumber != targetNumber)
        {
            nowNumber = nowNumber + (long)((targetNumber - nowNumber) * Time.deltaTime / duration);
        }
        else
        {
            duration = 0;
            nowNumber = targetNumber;
        }

        if (numberType == NumberType.ByComma)
        {
            label.text = nowNumber.FormatWithThousands();
        }
        else if (numberType == NumberType.ByKMB)
        {
            label.text = nowNumber.FormatLongRounded();
        }
        else if (numberType == NumberType.Placeholder && !string.IsNullOrEmpty(placeholder))
        {
            string currentNumberByComma = nowNumber.FormatWithThousands();

            // Leading placeholder characters pad the formatted number to the placeholder's length:
            // a 7-character placeholder and a 5-character number keep 2 of them.
            label.text = placeholder.Substring(0, placeholder.Length - currentNumberByComma.Length) + currentNumberByComma;
        }
        else if (numberType == NumberType.None)
        {
            label.text = nowNumber.ToString();
        }
        else
        {
            // FixedTwelveDigits, and Placeholder with an empty placeholder, end here: 12345 shows
            // as 00000012K, and 999 as 000000999.
            if (nowNumber >= 1000)
            {
                label.text = string.Format("{0:D8}", nowNumber / 1000) + "K";
            }
            else
            {
                label.text = string.Format("{0:D9}", nowNumber);
            }     
        }
    }

    public void Reset()
    {
        nowNumber = 0;
        targetNumber = 0;
        duration = 0;

        if (label != null)
        {
            //12位数字时，使用格式化显示
            if (numberType == NumberType.FixedTwelveDigits)
            {
                label.text = string.Format("{0:D9}", 0);
            }
            else
            {
                label.text = "0";
            }
        }
    }
}
