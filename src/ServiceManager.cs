using System;
using System.Collections.Generic;

/// <summary>
/// Holds one service a type, looked up by that type.
/// </summary>
public class ServiceManager
{
	#region Attributes
	private static ServiceManager sInstance;
	private Dictionary<Type, IServiceProvider> mServices = new Dictionary<Type, IServiceProvider>();
	#endregion

	#region Properties
	public static ServiceManager Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new ServiceManager();
			}
			return sInstance;
		}
	}
	#endregion

	#region Methods - Public
	public void Add(IServiceProvider service)
	{
		this.mServices[service.GetType()] = service;
	}

	public T Get<T>() where T : IServiceProvider
	{
		IServiceProvider service;
		if (this.mServices.TryGetValue(typeof(T), out service))
		{
			return (T)service;
		}
		return default(T);
	}

	/// <summary>
	/// Removes the service only while it is the one held for its type.
	/// </summary>
	public void Remove(IServiceProvider service)
	{
		IServiceProvider current;
		if (this.mServices.TryGetValue(service.GetType(), out current) && current == service)
		{
			this.mServices.Remove(service.GetType());
		}
	}
	#endregion
}
