/*
 * Runs the demo's opening sequence: it registers ten sub-scenes, initializes them all and starts
 * on WELCOME, then switches sub-scene as the song position passes fixed times. Each switch is
 * guarded by its own done flag so it fires once. The order is BALLDANCE at 15 s, SINESYNC at 25,
 * MOUNTAIN at 35.5, CONSTRUCTSPRITE at 45, SINEWITCH at 57.5, BOUNCY3DOBJECT at 78 and PLATES3D at
 * 108.5. Past 130 s the song stops and the demo exits.
 */
using Harkkatyo.src.Components;

using Jypeli; // Jypeli -grafiikkakirjasto "XNA:n päälle"

namespace Harkkatyo.src.Scenes.Parts
{
	class StartDemo : SceneWithSubScenes
	{
		private bool ballDanceDone = false;
		private bool welcomeDone = false;
		private bool sineSyncDone = false;
		private bool mountainDone = false;
		private bool constructSpriteDone = false;
		private bool witchDone = false;
		private bool bouncy3dDone = false;
		
		public override void Init()
		{
			AddSubScene("TESTBED", new TestBed());
			AddSubScene("BOUNCY3DOBJECT", new Bouncy3DObject());
			AddSubScene("MOUNTAIN", new Mountain());
			AddSubScene("SINEWITCH", new SineWitch());
			AddSubScene("WELCOME", new Welcome());
			AddSubScene("SINESYNC", new SineSync());
			AddSubScene("PLATES3D", new Plates3D());
			AddSubScene("CONSTRUCTSPRITE", new ConstructSprite());
			AddSubScene("EXPLODINGSPRITE", new ExplodingSprite());
			AddSubScene("BALLDANCE", new BallDance());
			// Every sub-scene is initialized up front, before the first one is made current.
			InitSubScenes();
			ChangeScene("WELCOME");
		}
		/// <summary>
		/// The current sub-scene updates before the time checks, so a newly chosen one first
		/// updates on the next call. Every check runs on each call, so if the song position jumps
		/// from 10 to 50 seconds in one step, four switches happen in a row and CONSTRUCTSPRITE
		/// ends up current.
		/// </summary>
		public override void Update(double delta)
		{
			UpdateCurrentSubScene(delta);

			if (MusicManager.GetSongPositionInSeconds() > 15.0 && !welcomeDone)
			{
				ChangeScene("BALLDANCE");
				welcomeDone = true;
			}
			if (MusicManager.GetSongPositionInSeconds() > 25.0 && !ballDanceDone)
			{
				ballDanceDone = true;
				ChangeScene("SINESYNC");
			}
			if (MusicManager.GetSongPositionInSeconds() > 35.0 + 0.5 && !sineSyncDone)
			{
				sineSyncDone = true;
				ChangeScene("MOUNTAIN");
			}
			if (MusicManager.GetSongPositionInSeconds() > 45.0 && !mountainDone)
			{
				mountainDone = true;
				ChangeScene("CONSTRUCTSPRITE");
			}
			if (MusicManager.GetSongPositionInSeconds() > 57.5 && !constructSpriteDone)
			{
				constructSpriteDone = true;
				ChangeScene("SINEWITCH");
			}
			if (MusicManager.GetSongPositionInSeconds() > 78.0 && !witchDone)
			{
				witchDone = true;
				ChangeScene("BOUNCY3DOBJECT");
			}
			if (MusicManager.GetSongPositionInSeconds() > 108.0 + 0.5 && !bouncy3dDone)
			{
				bouncy3dDone = true;
				ChangeScene("PLATES3D");
			}
			if (MusicManager.GetSongPositionInSeconds() > 130.0)
			{
				MusicManager.StopSong();
				Tools.referenceToDemo.CleanUpAndExit();
			}
		}
		public override void Draw(Canvas canvas, double delta)
		{
			DrawCurrentSubScene(canvas, delta);
		}
	}
}
