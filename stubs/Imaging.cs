// Stand-in for the PlayStation Mobile SDK: Sce.PlayStation.Core.Imaging. A font only names itself;
// nothing is rendered.
using System;

namespace Sce.PlayStation.Core.Imaging
{
	public enum FontAlias
	{
		System
	}

	public enum FontStyle
	{
		Regular
	}

	public class Font : IDisposable
	{
		public Font(FontAlias alias, int size, FontStyle style)
		{
		}

		public void Dispose()
		{
		}
	}
}
