using System;

/// <summary>
/// The location provider that was switched on.
/// </summary>
internal class ProviderEnabledEventArgs : EventArgs
{
	public ProviderEnabledEventArgs(string provider)
	{
		Provider = provider;
	}

	public string Provider { get; }
}
