/*
 * Holds named child scenes and forwards Update and Draw to whichever one is current. The
 * dictionary finds a scene by name, and the list keeps the order of adding, which InitSubScenes
 * follows. A child must be made current with ChangeScene before the first Update or Draw, because
 * the empty starting name isn't a key and the dictionary lookup throws.
 */
using System;
using System.Collections.Generic;

using Jypeli;

namespace Harkkatyo.src.Scenes
{
	public abstract class SceneWithSubScenes : YoloScene
	{
		private Dictionary<string, Scene> subScenes = new Dictionary<string, Scene>();
		private List<string> listOfSubScenes = new List<string>();
		private string currentSubScene = "";

		public SceneWithSubScenes()
		{
		}

		protected void AddSubScene(string name, Scene scene)
		{
			// Dictionary.Add throws on a duplicate name before the list is touched, so the two
			// stay in step.
			subScenes.Add(name, scene);
			listOfSubScenes.Add(name);
		}
		/// <summary>
		/// Returns true when ID is already current and nothing changes, and false after a switch;
		/// an unregistered ID throws.
		/// </summary>
		protected bool ChangeScene(String ID)
		{
			if (getCurrentSubScene().CompareTo(ID) == 0)
			{
				System.Console.WriteLine("Warning: Failed to change scene! " + ID + " is already the current scene!");
				return true;
			}

			if (!CheckExistanceOfSubScene(ID))
			{
				throw new ArgumentException("Error while changing scene! " + ID + " has not been added as a valid scene identifier. See Demo.Begin() for the added identifiers.", "Tools.ChangeScene()");
			}

			setCurrentSubScene(ID);
			System.Console.WriteLine("Current subscene was changed to: " + ID + " successfully!");
			return false;
		}
		protected String getCurrentSubScene()
		{
			return currentSubScene;
		}
		private void setCurrentSubScene(String s)
		{
			currentSubScene = s;
		}
		protected bool CheckExistanceOfSubScene(String name)
		{
			foreach (String s in listOfSubScenes)
			{
				if (s.CompareTo(name) == 0)
				{
					return true;
				}
			}
			return false;
		}

		protected void UpdateCurrentSubScene(double delta)
		{
			subScenes[currentSubScene].Update(delta);
		}
		protected void DrawCurrentSubScene(Canvas canvas, double delta)
		{
			subScenes[currentSubScene].Draw(canvas, delta);
		}

		protected void InitSubScenes()
		{
			foreach (String s in listOfSubScenes)
			{
				subScenes[s].Init();
			}
		}
	}
}
