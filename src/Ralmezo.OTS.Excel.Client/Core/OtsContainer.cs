/*
 * Holds one process-wide service provider set by Initialize. GetRequiredService throws
 * InvalidOperationException until then, and afterwards defers to the provider, which throws for
 * unregistered types.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Ralmezo.OTS.Excel.Client.Core;

public static class OtsContainer
{
	private static IServiceProvider? _serviceProvider;

	/// <summary>
	/// Sets the building service provider bridge from AddInMain
	/// </summary>
	public static void Initialize(IServiceProvider serviceProvider)
	{
		_serviceProvider = serviceProvider;
	}

	public static T GetRequiredService<T>() where T : notnull
	{
		if(_serviceProvider is null)
		{
			throw new InvalidOperationException("OtsContainer has not been initialized. Ensure the Add-in startup logic is correct.");
		}

		return _serviceProvider.GetRequiredService<T>();
	}
}
