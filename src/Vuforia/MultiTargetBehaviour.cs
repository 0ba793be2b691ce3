/*
 * Empty concrete subclass of MultiTargetAbstractBehaviour that adds no members of its own.
 */
using UnityEngine;


namespace Vuforia
{
    public class MultiTargetBehaviour : MultiTargetAbstractBehaviour
    {

    }
}
