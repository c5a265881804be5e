// Stand-in for the PlayStation Mobile SDK: Sce.PlayStation.HighLevel.GameEngine2D.Base.
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	/// <summary>A texture cut into a grid of NumTiles equal tiles.</summary>
	public class TextureInfo : IDisposable
	{
		internal readonly Vector2i NumTiles;

		public TextureInfo(Texture2D texture) : this(texture, new Vector2i(1, 1))
		{
		}

		public TextureInfo(Texture2D texture, Vector2i numTiles)
		{
			NumTiles = numTiles;
		}

		public void Dispose()
		{
		}
	}
}
