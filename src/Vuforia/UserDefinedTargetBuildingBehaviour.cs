/*
 * Empty concrete subclass of UserDefinedTargetBuildingAbstractBehaviour that adds no members of
 * its own.
 */
using UnityEngine;


namespace Vuforia
{

    public class UserDefinedTargetBuildingBehaviour : UserDefinedTargetBuildingAbstractBehaviour
    {
    }
}
