/*
 * Calls every instance method declared on this type that carries the FactorySetter attribute, once
 * each, during Awake. It reflects over both public and non-public declared methods and binds each
 * marked one to this object as a parameterless Action. The one marked method installs a new
 * VuforiaBehaviourComponentFactory as the shared BehaviourComponentFactory instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;


namespace Vuforia
{
    public class ComponentFactoryStarterBehaviour : MonoBehaviour
    {
        #region UNITY_EXTENSION_VUFORIA

        void Awake()
        {
            List<MethodInfo> methods = GetType().GetMethods (
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).ToList ();
            methods.AddRange (GetType ().GetMethods (
                BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)); 

            foreach (var method in methods) 
            {
                var atts = method.GetCustomAttributes(true);
                
                foreach (var att in atts)
                {
                    if (att is FactorySetter)
                    {
                        // The delegate is bound to this instance, so a marked method must take no
                        // parameters and return void.
                        var factorySetter = Delegate.CreateDelegate(typeof(Action), this, method) as Action;

                        if (factorySetter != null)
                        {
                            factorySetter();
                        }
                    }
                }
            }
        }

        #endregion // UNITY_EXTENSION_VUFORIA

        [FactorySetter]
        void SetBehaviourComponentFactory()
        {
            Debug.Log("Setting BehaviourComponentFactory");
            BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
        }
    }
}
