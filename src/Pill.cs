/*
 * Matrix subclass with nothing added; Cursor uses its texture and sprite.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace PatientZero
{
	public class Pill: Matrix
	{
		public Pill ()
		{
		}
	}
}
