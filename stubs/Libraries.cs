// Stand-ins for the libraries beside the engine: UnityEngine.UI's Text and the UnityEngine.Advertisements
// ad service (not rebuilt: always ready, a shown ad is logged), and a small working replacement for
// the touch-stick library CnControls, which reads the axes and buttons its on-screen sticks feed
// into the device.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => true;
        public static void Show(string placementId) => Debug.Log("Advertisement shown: " + placementId);
    }
}

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) => UnityEngine.Input.GetAxis(axisName);
        public static bool GetButton(string buttonName) => UnityEngine.Input.GetButton(buttonName);
    }
}
