using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// A WebCamBehaviour component initializes the web cam and keeps it running.
    /// </summary>
    public class WebCamBehaviour : WebCamAbstractBehaviour
    {

    }
}
