// Stand-in for CRI File System (CriWare): a file install request.
using System;

public class CriFsInstallRequest : IDisposable
{
	public void Dispose()
	{
	}
}
