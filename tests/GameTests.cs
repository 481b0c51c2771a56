/*
 * Drives the DestinedToFall game through reflection: fields are read and written by name, Hold
 * puts keys into MonoGame's static keyboard list, and Frame calls the protected Update and Draw
 * directly instead of running the loop. Each test builds a fresh game and usually calls Ride first
 * to leave the menu. It then sets fields such as WheelPosition, Velocity or Tilt, runs frames, and
 * checks fields, sound states or pixels read back by Render. Keyboard, MediaPlayer and the sound
 * pool are static and shared, so tests must run one at a time and each must stop the music in
 * Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MonoGame.Extended;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DestinedToFall.Tests
{
    /// <summary>
    /// Each test starts the game as Program.Main does, with its real content, under Xvfb; Frame then
    /// runs one Update and one Draw with the given keys held, as MonoGame's loop would.
    /// </summary>
    public class GameTests : IDisposable
    {
        /// <summary>
        /// Covers private, public, instance and static members, so one flag set serves fields on
        /// the game, on cloud objects and on MonoGame's static internals.
        /// </summary>
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        private static readonly Color Sky = new Color(127, 178, 229);
        private readonly DestinedToFall game = new DestinedToFall();

        public GameTests()
        {
            // Runs one full loop iteration, so content and fields are set up before any test reads
            // them.
            game.RunOneFrame();
        }

        public void Dispose()
        {
            // The music player is static and outlives the game; left playing, it would break the
            // MediaState checks of the next test.
            MediaPlayer.Stop();
            game.Dispose();
        }

        /// <summary>
        /// Looks the field up on the runtime type, so it also reaches fields of objects whose type
        /// the tests cannot name, such as clouds and sound instances.
        /// </summary>
        private static object Read(object owner, string name) => owner.GetType().GetField(name, All).GetValue(owner);
        private T Get<T>(string name) => (T)Read(game, name);
        private void Set(string name, object value) => typeof(DestinedToFall).GetField(name, All).SetValue(game, value);
        private float X => Get<Vector2>("WheelPosition").X;
        private OrthographicCamera Camera => Get<OrthographicCamera>("Camera");
        private SpriteFont Font => Get<SpriteFont>("Font");

        private static void Hold(params Keys[] held)
        {
            // Clearing and refilling Keyboard's private static _keys list replaces every held key,
            // so keys from an earlier Frame never carry over.
            var keys = (List<Keys>)typeof(Keyboard).GetField("_keys", All).GetValue(null);
            keys.Clear();
            keys.AddRange(held);
        }

        private void Frame(params Keys[] held)
        {
            Hold(held);
            Call("Update");
            Call("Draw");
        }

        /// <summary>
        /// Each call gets a new GameTime, so no elapsed time is passed to Update or Draw.
        /// </summary>
        private void Call(string method) => typeof(Game).GetMethod(method, All).Invoke(game, new object[] { new GameTime() });

        private void Ride()
        {
            Frame(Keys.Space);
            // The empty second frame releases Space; SpaceStartsTheRideAndTheAmbience shows the
            // music starts only on this frame.
            Frame();
        }

        /// <summary>
        /// One Draw into a 1280x720 target, read back row by row.
        /// </summary>
        private Color[] Render()
        {
            // Draw sees the same 1280x720 size as the back buffer, so pixel index y * 1280 + x
            // matches screen coordinates.
            using var target = new RenderTarget2D(game.GraphicsDevice, 1280, 720);
            game.GraphicsDevice.SetRenderTarget(target);
            Call("Draw");
            game.GraphicsDevice.SetRenderTarget(null);
            var pixels = new Color[1280 * 720];
            target.GetData(pixels);
            return pixels;
        }

        /// <summary>
        /// Asserts that white text as wide as the given text is drawn at scale 4 from the given
        /// point, by finding the left edge of the white pixels in its rows.
        /// </summary>
        private void AssertText(Color[] pixels, string text, float left, float top)
        {
            // Scans every row the text covers at scale 4 and takes the smallest x of a near-white
            // pixel; if no row has one, the result is -1.
            int edge = Enumerable.Range((int)top, (int)(Font.MeasureString(text).Y * 4)).SelectMany(y => Enumerable.Range(0, 1280)
                .Where(x => pixels[y * 1280 + x].R > 200 && pixels[y * 1280 + x].G > 200 && pixels[y * 1280 + x].B > 200))
                .DefaultIfEmpty(-1).Min();
            Assert.InRange(edge, left - 4, left + 4);
        }

        private void AssertHud(Color[] pixels, string text, float top)
        {
            // Right-aligned at scale 4 with an 8 pixel margin: the left edge is 1280 - 8 minus
            // four times the text width.
            AssertText(pixels, text, 1272 - Font.MeasureString(text).X * 4, top);
        }

        private void AssertSpook(string line)
        {
            // Centred at scale 4: half the scaled size is twice the measured size, taken from the
            // centre point (640, 360).
            AssertText(Render(), line, 640 - Font.MeasureString(line).X * 2, 360 - Font.MeasureString(line).Y * 2);
        }

        private static bool Played(SoundEffect effect)
        {
            var pool = typeof(SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.SoundEffectInstancePool");
            // An effect counts as played when any instance in the pool's playing list holds that
            // same effect object.
            return ((IEnumerable<SoundEffectInstance>)pool.GetField("_playingInstances", All).GetValue(null)).Any(i => Read(i, "_effect") == effect);
        }

        [Fact]
        public void OpensOnTheSilentMenuFillingTheWindow()
        {
            Frame();

            Assert.Equal("Destined to Fall", game.Window.Title);
            Assert.Equal(1280, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(720, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            Assert.Equal("Menu", Get<object>("State").ToString());
            Assert.NotEqual(MediaState.Playing, MediaPlayer.State);
            var pixels = Render();
            // Both the first and last pixel must be this colour, so the menu clears the whole
            // 1280x720 target.
            Assert.Equal(new Color(48, 56, 96), pixels[0]);
            Assert.Equal(new Color(48, 56, 96), pixels[^1]);
        }

        [Fact]
        public void SpaceStartsTheRideAndTheAmbience()
        {
            Frame(Keys.Space);
            Assert.Equal("Playing", Get<object>("State").ToString());
            // The music must not start on the frame that leaves the menu, only on the next one.
            Assert.NotEqual(MediaState.Playing, MediaPlayer.State);

            Frame();
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Equal(0.5f, MediaPlayer.Volume);
        }

        [Fact]
        public void RidingSpeedsTheWheelUpToFiveWithFrictionAndTurnsIt()
        {
            Ride();
            Frame(Keys.D);
            Assert.Equal(0.1f, X, 4);
            Assert.Equal(0.099f, Get<float>("Velocity"), 3);
            Assert.Equal(DestinedToFall.ToDeg(X / 16), Get<float>("WheelAngle"), 3);
            Assert.Equal(Get<float>("WheelAngle") / 2, Get<float>("PedalAngle"), 3);

            // With Velocity preset to 5, one frame with D held adds five to the wheel position
            // instead of raising the speed further.
            Set("Velocity", 5f);
            Frame(Keys.D);
            Assert.Equal(5.1f, X, 3);

            Set("Velocity", -5f);
            Frame(Keys.A);
            Assert.Equal(0.1f, X, 3);
        }

        [Fact]
        public void TheCameraFollowsWithinItsBoundsAndTheWallStopsTheWheel()
        {
            Ride();
            // From a camera at 0, one frame toward a wheel at 100 should move the camera to 10, a
            // tenth of the gap.
            Set("WheelPosition", new Vector2(100, 0));
            Frame();
            Assert.Equal(10, Camera.Position.X, 3);

            Set("WheelPosition", new Vector2(-300, 0));
            Camera.Position = new Vector2(-159, 0);
            Frame();
            Assert.Equal(-160, Camera.Position.X);

            // Starting at 6719 with speed 5 would reach 6724; the wheel must stop at 6720 with
            // Velocity set to 0, while the camera stops at 6560.
            Set("WheelPosition", new Vector2(6719, 0));
            Set("Velocity", 5f);
            Camera.Position = new Vector2(6559, 0);
            Frame();
            Assert.Equal(6560, Camera.Position.X);
            Assert.Equal(6720, X);
            Assert.Equal(0, Get<float>("Velocity"));
        }

        [Fact]
        public void TiltingToAHundredCrashesAndRestartsTheRide()
        {
            Ride();
            // A rider moving right must tilt to a negative value after one frame.
            Set("Velocity", 2f);
            Frame();
            Assert.True(Get<float>("Tilt") < 0);

            Set("WheelPosition", new Vector2(500, 0));
            Set("Tilt", 99f);
            Frame();
            Assert.True(Get<bool>("isCrashed"));
            Assert.Contains(Get<IList<SoundEffect>>("CrashSounds"), Played);
            // After the crash, holding D must not rebuild Velocity, yet the wheel must still be
            // past 500.
            Frame(Keys.D);
            Assert.Equal(0, Get<float>("Velocity"));
            Assert.True(X > 500);

            // Stopping the music first means a Playing state later proves the restart starts it
            // again.
            MediaPlayer.Stop();
            // The 1.6 second wait is real time, since every GameTime passed here is new and empty.
            Thread.Sleep(1600);
            Frame();
            Assert.Equal(0, X);
            Assert.Equal(0, Get<float>("Tilt"));
            Assert.False(Get<bool>("isCrashed"));
            Assert.Equal(Vector2.Zero, Camera.Position);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }

        [Fact]
        public void TheMovingWheelPlaysItsGroundsSound()
        {
            var stone = Get<SoundEffectInstance>("CycleStone");
            var sand = Get<SoundEffectInstance>("CycleSand");
            Ride();
            // 4794 plus 5 lands on 4799, still stone; the next frame reaches 4804, inside the sand
            // band that starts at 4800.
            Set("WheelPosition", new Vector2(4794, 0));
            Set("Velocity", 5f);
            Frame();
            Assert.Equal(SoundState.Playing, stone.State);
            Assert.NotEqual(SoundState.Playing, Get<SoundEffectInstance>("CycleGrass").State);

            Frame();
            Assert.Equal(SoundState.Playing, sand.State);
            Assert.Equal(SoundState.Stopped, stone.State);

            float velocity = Get<float>("Velocity");
            Frame();
            // Volume scales with speed: at full speed 5 it is 0.4.
            Assert.Equal(velocity / 5 * 0.4f, sand.Volume, 4);

            Set("Velocity", 0f);
            Frame();
            Assert.Equal(SoundState.Stopped, sand.State);
        }

        [Fact]
        public void TheGroundChangesAtItsBandEdges()
        {
            Ride();
            // Each pair gives the last and first x on either side of a ground edge, at 3200, 4800
            // and 6272.
            foreach (var (x, ground) in new[] { (3199f, "CycleGrass"), (3200f, "CycleStone"), (4799f, "CycleStone"),
                                                (4800f, "CycleSand"), (6271f, "CycleSand"), (6272f, "CycleGrass") })
            {
                Set("WheelPosition", new Vector2(x, 0));
                Frame();
                Assert.Same(Get<SoundEffectInstance>(ground), Get<SoundEffectInstance>("CurrentCycleSound"));
            }
        }

        [Fact]
        public void TheHudCountsWholeMetresAndAHundredWins()
        {
            Ride();
            // 69 * 64 + 10 must read as 69m, so 64 units count as one metre and the extra 10 are
            // dropped.
            Set("WheelPosition", new Vector2(69 * 64 + 10, 0));
            var pixels = Render();
            AssertHud(pixels, "69m", 8);
            AssertHud(pixels, "nice", (Font.MeasureString("69m").Y + 4) * 4);

            Set("WheelPosition", new Vector2(6400, 0));
            Frame();
            var win = Get<SoundEffectInstance>("WinSound");
            Assert.Equal(SoundState.Playing, win.State);
            // After a manual stop the sound must stay stopped on the next frame, so reaching 6400
            // does not start it again every frame.
            win.Stop();
            Frame();
            Assert.Equal(SoundState.Stopped, win.State);
            AssertHud(Render(), "You Win!", 8);
        }

        [Fact]
        public void GoingLeftPutsTheWheelBackAndShowsTheNextSpookLine()
        {
            Ride();
            Camera.Position = new Vector2(-160, 0);
            // With speed -5 the wheel goes from -318 to -323, past -320, and must be put back at 0
            // while the camera keeps -160.
            Set("WheelPosition", new Vector2(-318, 0));
            Set("Velocity", -5f);
            Set("timesGoneLeft", 9);
            Frame();
            Assert.Equal(0, X);
            Assert.Equal(-160, Camera.Position.X);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            // Eight words hold the line for 160 draws; this frame and the check's render are two.
            AssertSpook("a good episode of the Big Bang Theory?");
            // 158 more frames bring the line to its 160th draw, still fully opaque; the frame
            // after that must start the fade.
            for (int i = 0; i < 158; i++)
                Frame();
            Assert.Equal(1, Get<float>("spookAlpha"));
            Frame();
            Assert.True(Get<float>("spookAlpha") < 1);
        }

        [Fact]
        public void PastTheLastSpookLineTheFirstShows()
        {
            Ride();
            // With a count of 14 the next line would fall past the end of the list, so the first
            // line, "...", must show.
            Set("timesGoneLeft", 14);
            Set("WheelPosition", new Vector2(-320, 0));
            Frame();
            AssertSpook("...");
        }

        [Fact]
        public void TheSceneryLayersMoveAtTheirOwnRates()
        {
            Ride();
            var clouds = Get<IList>("Clouds").Cast<object>().ToList();
            Assert.Equal(50, clouds.Count);
            var before = clouds.Select(c => (Position: (Vector3)Read(c, "Position"), Count: (int)Read(c, "count"))).ToList();
            for (int i = 0; i < 120; i++)
                Frame();
            for (int i = 0; i < 50; i++)
                Assert.Equal(before[i].Position.X - (int)((before[i].Count + 120) / before[i].Position.Z), ((Vector3)Read(clouds[i], "Position")).X);

            foreach (var cloud in clouds)
                cloud.GetType().GetField("Position").SetValue(cloud, new Vector3(100000, -75, 240));
            // With every other cloud moved far away and the camera at 200, only this cloud can
            // cover the pixel checked at row 156, x 440.
            clouds[0].GetType().GetField("Position").SetValue(clouds[0], new Vector3(50, -75, 240));
            Camera.Position = new Vector2(200, 0);
            var pixels = Render();
            Assert.Equal(Sky, pixels[1279]);
            Assert.NotEqual(Sky, pixels[156 * 1280 + 440]);
            Assert.Equal(new Color(107, 74, 43), pixels[700 * 1280 + 1100]);
            Assert.Equal(new Color(74, 122, 90), pixels[700 * 1280 + 1150]);
            Assert.Equal(Sky, pixels[700 * 1280 + 1230]);
        }

        [Fact]
        public void EscapeDuringTheRideClosesTheGame()
        {
            Ride();
            bool exiting = false;
            game.Exiting += (sender, args) => exiting = true;
            Hold(Keys.Escape);
            // A full loop iteration, not Frame, is used so the game's Exiting event is raised.
            game.RunOneFrame();
            Assert.True(exiting);
        }
    }
}
