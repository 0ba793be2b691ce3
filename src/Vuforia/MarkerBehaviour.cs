/*
 * Empty concrete subclass of MarkerAbstractBehaviour that adds no members of its own.
 */
using UnityEngine;


namespace Vuforia
{
    public class MarkerBehaviour : MarkerAbstractBehaviour
    {

    }
}
