// Stand-in for the Android toast plug-in (ToastMessage): no Android here, so a toast goes to the log.
using UnityEngine;

public class ToastMessage : MonoBehaviour
{
    public void showToastOnUiThread(string toastString) => Debug.Log("Toast: " + toastString);
}
