/*
 * Empty subclass of KeepAliveAbstractBehaviour that needs a VuforiaBehaviour on the same
 * GameObject.
 */
using UnityEngine;

namespace Vuforia
{
    [RequireComponent(typeof(VuforiaBehaviour))]
    public class KeepAliveBehaviour : KeepAliveAbstractBehaviour
    {
    }
}
