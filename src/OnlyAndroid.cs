/*
 * Slides this UI element in horizontally once AdsManager's PrOnOff flag is on and any canvas
 * change has finished. Awake remembers the layout offsets and displaces the rect; Update then
 * eases it back to them frame by frame.
 */
using UnityEngine;

public class OnlyAndroid : MonoBehaviour {

    bool ChangEnd = false;
    RectTransform rectT;
    Vector2 offsetMin;
    Vector2 offsetMax;
    float offsetX = 500;
    float offsetY = 2000;
    float sizeX = 300;
    float sizeY = 100;

    void Awake() {
        rectT = (RectTransform)this.gameObject.transform;
        offsetMin = rectT.offsetMin;
        offsetMax = rectT.offsetMax;
        rectT.offsetMin = new Vector2(offsetMin.x + offsetX, offsetMin.y + offsetY);
        rectT.offsetMax = new Vector2(offsetMax.x + offsetX, offsetMax.y + offsetY);
    }

	void Update () {
        if(!AdsManager.Ins.PrOnOff)
            return;
        if(CanvasManager.Ins.Changing && !ChangEnd)
            return;

        // Runs once: the vertical displacement is dropped so the slide is purely horizontal, and a
        // later canvas change no longer pauses it.
        if(!ChangEnd) {
            ChangEnd = true;
            rectT.offsetMin = new Vector2(offsetMin.x + offsetX, offsetMin.y);
            rectT.offsetMax = new Vector2(offsetMax.x + offsetX, offsetMax.y);
        }

        if((rectT.offsetMin.x - offsetMin.x) > 0.1f) {
            // With deltaTime 0.02, t is 0.1, so each frame closes a tenth of the gap: 500 becomes
            // 450, then 405, until it is within 0.1.
            float posX = Mathf.Lerp(rectT.offsetMin.x, offsetMin.x, Time.deltaTime * 5);
            float posXMax = Mathf.Lerp(rectT.offsetMax.x, offsetMax.x, Time.deltaTime * 5);
            rectT.offsetMin = new Vector2(posX, offsetMin.y);
            rectT.offsetMax = new Vector2(posXMax, offsetMax.y);
            rectT.sizeDelta = new Vector2(sizeX, sizeY);
        }

        
    }

    
}
