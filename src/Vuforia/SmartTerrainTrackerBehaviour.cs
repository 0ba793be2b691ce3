/*
 * Empty concrete subclass of SmartTerrainTrackerAbstractBehaviour that adds no members of its own.
 */
using UnityEngine;


namespace Vuforia
{

    public class SmartTerrainTrackerBehaviour : SmartTerrainTrackerAbstractBehaviour
    {

    }
}
