/*
 * Empty concrete subclass of PropAbstractBehaviour that adds no members of its own.
 */
using UnityEngine;


namespace Vuforia
{
    public class PropBehaviour : PropAbstractBehaviour
    {
    }
}
