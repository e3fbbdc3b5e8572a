/*
 * A MonoBehaviour that declares no members of its own.
 */
using UnityEngine;

namespace MQ.View;

public class ProfileView : MonoBehaviour
{
}
