using System;

/// <summary>
/// The location provider that was switched off.
/// </summary>
internal class ProviderDisabledEventArgs : EventArgs
{
	public ProviderDisabledEventArgs(string provider)
	{
		Provider = provider;
	}

	public string Provider { get; }
}
