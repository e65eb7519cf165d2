/*
 * Blanks out a keyword in a UI Text and lays a placeholder Image over the gap. Once characters are
 * generated, it measures the keyword's width and swaps it for as many spaces. After that, it moves
 * and sizes the placeholder to that span every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSizeAdaptor : MonoBehaviour {
    public Image placeholder;
    public string key;
    Text t;
    int charIdx;
    float width;
    bool init;

    void Start () {
        t = GetComponent<Text>();
    }

    void Update() {
        // Runs once, after the text generator has laid out characters and the text holds the
        // keyword, since character widths are not known before then.
        if (!init && t.cachedTextGenerator.characters.Count > 0) {
            charIdx = t.text.IndexOf(key);
            if (charIdx < 0) return;
            width = 0;
            string s = string.Empty;
            for (int i = 0; i < key.Length; i++) {
                width += t.cachedTextGenerator.characters[charIdx + i].charWidth;
                s += " ";
            }
            // Replace blanks every occurrence, but the placeholder tracks only the first one, at
            // charIdx; an equal space count keeps that index on the gap.
            t.text = t.text.Replace(key, s);
            init = true;
        }
        if (!init) return;
        // Generator values are divided by scaleFactor to put them in the canvas's unscaled units.
        var pos = t.cachedTextGenerator.characters[charIdx].cursorPos / t.canvas.scaleFactor;
        var h = t.cachedTextGenerator.fontSizeUsedForBestFit / t.canvas.scaleFactor;
        // 14 is hard coded here (cursorPos is not accurate)
        var f = 14 / t.canvas.scaleFactor + 14;
        placeholder.rectTransform.SetLeftBottomPosition(pos - new Vector2(0, f));
        placeholder.rectTransform.SetWidth(width / t.canvas.scaleFactor);
        placeholder.rectTransform.SetHeight(h);
        var child = placeholder.transform.FindChild("Text");
        if (child) {
            if (child.GetComponent<RectTransform>()) {
                child.GetComponent<RectTransform>().SetHeight(placeholder.rectTransform.GetHeight() * 1.5f);
            }
            if (child.GetComponent<Text>()) {
                child.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            }
        }
    }
}
