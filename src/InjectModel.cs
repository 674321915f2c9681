/*
 * Sorts types registered for injection into a model list and a service list, and exposes both
 * lists directly.
 */
using System;
using System.Collections.Generic;

public class InjectModel
{
    private List<Type> m_serviceList = new List<Type>();
    private List<Type> m_modelList = new List<Type>();

    public void AddInjectType(Type type)
    {
        // The model check comes first, so a type implementing both IBaseModel and IBaseService is
        // listed only as a model. A type implementing neither is ignored, and adding the same type
        // twice lists it twice.
        if (typeof(IBaseModel).IsAssignableFrom(type))
        {
            m_modelList.Add(type);
        }
        else if (typeof(IBaseService).IsAssignableFrom(type))
        {
            m_serviceList.Add(type);
        }
    }

    public System.Collections.Generic.List<System.Type> SERVICE_LIST
    {
        get
        {
            return m_serviceList;
        }
    }

    public System.Collections.Generic.List<System.Type> MODEL_LIST
    {
        get
        {
            return m_modelList;
        }
    }
}
