using System;

using Jypeli;

namespace Harkkatyo.src.Scenes
{
	/// <summary>
	/// Scene is basically only "the content" of the demo.
	/// Scene's are "managed" by the Demo class: Begin(), Update(), Draw()
	/// 
	/// If there is a need to add more "layers" then make 2 new classes (+ constructors):
	/// YoloScene : Scene
	/// SceneWithSubscenes : YoloScene
	/// </summary>
	public abstract class Scene
	{
		/// <summary>
		/// This function should contain subscene links
		/// and stuff that should be initialized before the rendering starts.
		/// </summary>
		public virtual void Init()
		{
			// Concrete scenes must override Init and must not call base.Init().
			throw new System.ArgumentException("Cannot initialize base class 'Scene'!", "Scene.Init()");
		}
		/// <summary>
		/// By default Draw and Update do nothing, so a scene overrides only what it needs.
		/// </summary>
		public virtual void Draw(Canvas canvas, double delta)
		{
		}
		public virtual void Update(double delta)
		{
		}
	}

	public abstract class YoloScene : Scene
	{
	}
}
