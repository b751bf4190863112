/*
 * Gives one lazily created instance per type T, built by Activator.CreateInstance on first access,
 * so T needs a public parameterless constructor.
 */
using System;
using System.Resources;

namespace FENROVAN.Code
{
    public abstract class SingletonBehaviour<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null || instance.Equals(null))
                {
                    instance = Activator.CreateInstance<T>();
                }
                return instance;
            }
        }
    }
}
