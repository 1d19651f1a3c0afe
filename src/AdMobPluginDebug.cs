/*
 * Unity component whose OnGUI_ method is empty, so it draws nothing.
 */
using UnityEngine;

public class AdMobPluginDebug : MonoBehaviour
{
    public void OnGUI_()
    {
    }
}
