// Stand-in for the PlayStation Mobile SDK: Sce.PlayStation.Core.Graphics. Nothing is drawn; a
// texture only reads its shipped file.
using System;
using Sce.PlayStation.Core.Environment;

namespace Sce.PlayStation.Core.Graphics
{
	public class PixelBuffer : IDisposable
	{
		public void Dispose()
		{
		}
	}

	public class Texture2D : PixelBuffer
	{
		public Texture2D(string fileName, bool mipmap)
		{
			ShippedFile.Read(fileName);
		}
	}

	public class GraphicsContext
	{
	}
}
