/*
 * Registry of BaseModule instances keyed by string, normally the full type name from
 * Type.ToString. Init must run first to create the dictionary. Unregistering calls the module's
 * Release before removing it.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
public class ModuleManager : Singleton<ModuleManager>
{
    private Dictionary<string, BaseModule> dicModules;

    public override void Init()
    {
        dicModules = new Dictionary<string, BaseModule>();
    }

    public BaseModule Get(string key)
    {
        if (dicModules.ContainsKey(key))
        {
            return dicModules[key];
        }
        return null;
    }

    /// <summary>
    /// Looks up by T's name, while Register uses the runtime type, so a module registered as a
    /// subclass is not found through its base type.
    /// </summary>
    public T Get<T>() where T : BaseModule
    {
        Type type = typeof(T);
        if (dicModules.ContainsKey(type.ToString()))
        {
            return dicModules[type.ToString()] as T;
        }        
        return null;
    }

    public void Register(BaseModule module)
    {
        Type type1 = module.GetType();        
        Register(type1.ToString(), module);
    }

    public void Register(string key, BaseModule module)
    {
        // Duplicate keys are ignored, and the module registered first stays.
        if (!dicModules.ContainsKey(key))
        {
            dicModules.Add(key, module);
        }
    }

    public void UnRegister(BaseModule module)
    {
        Type type1 = module.GetType();        
        UnRegister(type1.ToString());
    }

    public void UnRegister(string key)
    {
        if (dicModules.ContainsKey(key))
        {
            BaseModule baseModule = dicModules[key];
            baseModule.Release();            
            dicModules.Remove(key);
        }
    }

    public void UnRegisterAll()
    {
        // Keys are copied first because UnRegister removes entries, and removing from a dictionary
        // while enumerating it throws.
        List<string> listKeys = new List<string>(dicModules.Keys);
        for (int i = 0; i < listKeys.Count; i++)
        {
            UnRegister(listKeys[i]);
        }        
        dicModules.Clear();
    }
}
