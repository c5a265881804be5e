// Stand-in for the PlayStation Mobile SDK: Sce.PlayStation.HighLevel.GameEngine2D. The Director
// runs the main loop, one frame per line of standard input, and in place of a renderer writes the
// screen as text to standard output: the scene made current, and the texts of the visible labels
// whenever they change. Transitions hand straight over to the scene that they wrap.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	public delegate void DSchedulerFunc(float dt);

	public class Node
	{
		internal readonly List<Node> Children = new List<Node>();

		internal readonly List<DSchedulerFunc> Scheduled = new List<DSchedulerFunc>();

		public Vector2 Position { get; set; }

		public Vector2 Scale { get; set; } = new Vector2(1f, 1f);

		public Vector2 Pivot { get; set; }

		public bool Visible { get; set; } = true;

		public bool IsRunning { get; internal set; }

		public void AddChild(Node child)
		{
			Children.Add(child);
		}

		/// <summary>Runs func every frame while this node is in the current scene's tree.</summary>
		public void Schedule(DSchedulerFunc func, int priority)
		{
			Scheduled.Add(func);
		}

		public virtual void Update(float dt)
		{
		}

		/// <summary>This node and all below it, parents first.</summary>
		internal void Collect(List<Node> nodes, bool visibleOnly)
		{
			if (visibleOnly && !Visible)
			{
				return;
			}
			nodes.Add(this);
			foreach (Node child in Children)
			{
				child.Collect(nodes, visibleOnly);
			}
		}
	}

	public class Scene : Node
	{
	}

	public class TransitionScene : Scene
	{
		internal Scene NextScene;

		public float Duration { get; set; }
	}

	public class TransitionSolidFade : TransitionScene
	{
		public TransitionSolidFade(Scene nextScene)
		{
			NextScene = nextScene;
		}
	}

	public class SpriteUV : Node
	{
		public TextureInfo TextureInfo { get; set; }

		public SpriteUV(TextureInfo textureInfo)
		{
			TextureInfo = textureInfo;
		}
	}

	public class SpriteTile : Node
	{
		public TextureInfo TextureInfo { get; set; }

		public Vector2i TileIndex2D { get; set; }

		/// <summary>The tile counted along the rows of the TextureInfo's tile grid.</summary>
		public int TileIndex1D
		{
			get { return TileIndex2D.Y * TextureInfo.NumTiles.X + TileIndex2D.X; }
			set { TileIndex2D = new Vector2i(value % TextureInfo.NumTiles.X, value / TextureInfo.NumTiles.X); }
		}

		public SpriteTile(TextureInfo textureInfo) : this(textureInfo, new Vector2i(0, 0))
		{
		}

		public SpriteTile(TextureInfo textureInfo, Vector2i tileIndex)
		{
			TextureInfo = textureInfo;
			TileIndex2D = tileIndex;
		}
	}

	public class FontMap : IDisposable
	{
		public FontMap(Font font)
		{
		}

		public void Dispose()
		{
		}
	}

	public class Label : Node
	{
		public string Text { get; set; }

		public Vector4 Color { get; set; }

		public FontMap FontMap { get; set; }
	}

	public class Director
	{
		private const float FrameSeconds = 1f / 60f;

		public static Director Instance { get; private set; }

		public Scene CurrentScene { get; private set; }

		private Scene nextScene;

		private string shownLabels = "";

		/// <summary>
		/// Makes the folder /Documents, where the device keeps the game's saved files.
		/// </summary>
		public static void Initialize(uint spriteCapacity, uint drawHelpersCapacity, GraphicsContext context)
		{
			Directory.CreateDirectory("/Documents");
			Instance = new Director();
		}

		/// <summary>
		/// Runs the main loop on scene until standard input ends. Each frame reads the gamepad,
		/// updates the current scene, then runs the functions scheduled in its tree, and is paced
		/// to 1/60 s.
		/// </summary>
		public void RunWithScene(Scene scene, bool manualLoop)
		{
			nextScene = scene;
			MakeNextSceneCurrent();
			Stopwatch clock = Stopwatch.StartNew();
			for (long frame = 1; ; frame++)
			{
				SystemEvents.CheckEvents();
				if (SystemEvents.InputEnded)
				{
					return;
				}
				MakeNextSceneCurrent();
				CurrentScene.Update(FrameSeconds);
				List<Node> nodes = new List<Node>();
				CurrentScene.Collect(nodes, false);
				foreach (Node node in nodes)
				{
					foreach (DSchedulerFunc func in node.Scheduled.ToArray())
					{
						func(FrameSeconds);
					}
				}
				ShowLabels();
				long due = (long)(frame * FrameSeconds * 1000f) - clock.ElapsedMilliseconds;
				if (due > 0)
				{
					Thread.Sleep((int)due);
				}
			}
		}

		/// <summary>scene becomes current from the next frame on.</summary>
		public void ReplaceScene(Scene scene)
		{
			nextScene = scene;
		}

		private void MakeNextSceneCurrent()
		{
			while (nextScene is TransitionScene)
			{
				nextScene = ((TransitionScene)nextScene).NextScene;
			}
			if (nextScene == null)
			{
				return;
			}
			if (CurrentScene != null)
			{
				CurrentScene.IsRunning = false;
			}
			CurrentScene = nextScene;
			CurrentScene.IsRunning = true;
			nextScene = null;
			Console.WriteLine("scene " + CurrentScene.GetType().Name);
		}

		private void ShowLabels()
		{
			List<Node> nodes = new List<Node>();
			CurrentScene.Collect(nodes, true);
			List<string> texts = new List<string>();
			foreach (Node node in nodes)
			{
				if (node is Label)
				{
					texts.Add((((Label)node).Text ?? "").Replace('\n', ' '));
				}
			}
			string labels = string.Join(" | ", texts);
			if (labels != shownLabels)
			{
				shownLabels = labels;
				Console.WriteLine("labels " + labels);
			}
		}
	}
}
