using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the scene's active instance of a service, and finds it again once it is destroyed.
/// </summary>
public static class ServiceLocator
{
    private static Dictionary<Type, UnityEngine.Object> services = new Dictionary<Type, UnityEngine.Object>();

    public static T GetService<T>() where T : UnityEngine.Object
    {
        UnityEngine.Object service;

        if (!services.TryGetValue(typeof(T), out service) || service == null) {
            service = UnityEngine.Object.FindObjectOfType<T>();
            services[typeof(T)] = service;
        }

        return (T)service;
    }
}
