// Stand-in for the NatShare plugin: logs what it is given to share.
using UnityEngine;

namespace NatShareU;

public static class NatShare
{
    public static void Share(Texture2D image, string message) => Debug.Log("NatShare.Share " + image.width + "x" + image.height + " " + message);
}
