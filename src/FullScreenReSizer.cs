/*
 * Sets the UI root's manual height at Start so this widget fits the screen.
 */
using UnityEngine;

public class FullScreenReSizer : MonoBehaviour
{
    public GameObject UIroot;

	void Start()
	{
        UIWidget fLogo = transform.GetComponent<UIWidget>();

        int W = fLogo.width, H = fLogo.height;

        //логотип в размер
        float newH = (float)Screen.height / Screen.width * W;
        float newW = H;

        UIRoot root = UIroot.GetComponent<UIRoot>();
        // For a 1024x512 widget on 1280x720, newH is 576 and newW is 512, so the smaller, 512,
        // becomes manualHeight.
        root.manualHeight = (int)(newH < newW ? newH : newW);
    }
}
