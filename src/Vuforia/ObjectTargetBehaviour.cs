/*
 * Empty concrete subclass of ObjectTargetAbstractBehaviour that adds no members of its own.
 */
using UnityEngine;


namespace Vuforia
{
    public class ObjectTargetBehaviour : ObjectTargetAbstractBehaviour
    {
    }
}
