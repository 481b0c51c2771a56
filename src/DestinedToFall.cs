/*
 * Runs a side-scrolling unicycle game on MonoGame. It shows a menu until Space is pressed, then
 * switches to a fixed 60 Hz loop in which keyboard or gamepad input pushes the wheel left or
 * right, a tilt that grows with speed must be balanced, and passing 6400 px counts as a win.
 * Update routes to MenuUpdate or GameLoop, and Draw to MenuDraw or GameDraw, by the shared State
 * field; GameLoop changes the wheel, camera and sound fields that GameDraw then reads. A crash
 * hands its delayed reset to a pool thread through a volatile flag, while clouds and the on-screen
 * message advance once per drawn frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MonoGame.Extended;
using MonoGame.Extended.Sprites;

namespace DestinedToFall
{
    /// <summary>
    /// A decorative cloud whose Position.Z has two roles: the number of Count calls between
    /// one-pixel leftward steps, and its draw scale as Z/240. A cloud with Z 60 moves 1 px every 60
    /// draws and is drawn at a quarter size.
    /// </summary>
    class Cloud
    {
        public Sprite Sprite;
        public Vector3 Position;

        /// <summary>
        /// Calls since the last step; it goes back to 0 after each step.
        /// </summary>
        private int count = 0;

        public Cloud(Sprite sprite, Vector3 position)
        {
            Sprite = sprite;
            // Clouds are built from a small shared list of sprites, so this sets the alpha on the
            // shared sprite rather than on this cloud alone.
            Sprite.Alpha = 0.5f;
            Position = position;
            count = 0;
        }

        public void Count()
        {
            count++;
            // Z comes from Random.Next, so it is a whole number and this equality with the int
            // counter is reached.
            if (count == Position.Z)
            {
                Position += new Vector3(-1, 0, 0);
                count = 0;
            }
        }
    }

    enum GameState
    {
        Menu,
        Playing
    }

    public class DestinedToFall : Game
    {
        // Graphics
        private GraphicsDeviceManager graphics;
        private SpriteBatch sb;

        // Stuff
        private Random r;

        // Cameras
        private const int ZOOM = 4;
        /// <summary>
        /// Follows the wheel in world space; GameLoop clamps its X to -160..6560.
        /// </summary>
        private OrthographicCamera Camera;

        // Sprites
        private SpriteFont Font;
        private Texture2D MenuTexture;

        private Sprite Wheel;
        private Sprite Stem;
        private Sprite PedalStick;
        private Sprite Pedal;

        private Sprite Background;
        private Sprite Middleground;
        private Sprite Foreground;

        /// <summary>
        /// Game-space size in pixels; the back buffer is this times ZOOM, 1280 by 720.
        /// </summary>
        private Vector2 InternalResolution = new Vector2(320, 180);

        /// <summary>
        /// Degrees, derived each update from the wheel's X so the wheel appears to roll.
        /// </summary>
        private float WheelAngle;
        private float PedalAngle;

        private const int CLOUD_PARALLAX_FACTOR = 2;
        private IList<Sprite> CloudSprites = new List<Sprite>();
        private IList<Cloud> Clouds = new List<Cloud>();

        // Sound effects and music
        private Song ForestAmbience;
        /// <summary>
        /// The terrain loop now playing; null until the first playing update picks one.
        /// </summary>
        private SoundEffectInstance CurrentCycleSound = null;
        private SoundEffectInstance CycleGrass;
        private SoundEffectInstance CycleStone;
        private SoundEffectInstance CycleSand;
        private IList<SoundEffect> CrashSounds = new List<SoundEffect>();
        private SoundEffectInstance WinSound;

        // Game state
        private GameState State = GameState.Menu;
        private bool CheatMode = false;
        private bool IKLegs = false;
        private bool isFirstRun = true;

        // Physics:tm:
        private Vector2 WheelPosition = Vector2.Zero;
        /// <summary>
        /// Pixels per update along X, kept within ±MaxVelocity.
        /// </summary>
        private float Velocity = 0;
        private const float MaxVelocity = 5;
        /// <summary>
        /// Stem lean in degrees; a magnitude of 100 or more counts as a crash.
        /// </summary>
        private float Tilt = 0;
        private bool isCrashed = false;
        /// <summary>
        /// Written by the pool thread started on a crash and read on the game thread, hence
        /// volatile.
        /// </summary>
        private volatile bool isResetDue = false;

        // Win
        private bool Win = false;
        
        // Button easter egg
        private int timesGoneLeft = 0;
        /// <summary>
        /// spookAlpha is the message's opacity; spookFrameTimer counts drawn frames before it
        /// starts to fade.
        /// </summary>
        private float spookAlpha = 0;
        private int spookFrameTimer = 0;
        /// <summary>
        /// Indexed by timesGoneLeft after it is incremented, so the first trip shows entry 1; once
        /// the count reaches the array length, entry 0 is shown.
        /// </summary>
        string[] spookLines = new string[] { "...",
                                             "don't.",
                                             "stop.",
                                             "stop it.",
                                             "there is nothing there.",
                                             "...",
                                             "why are you like this?",
                                             "what do you hope to achieve?",
                                             "what do you think is behind there?",
                                             "forbidden knowledge? untold riches?",
                                             "a good episode of the Big Bang Theory?",
                                             "lmao",
                                             "why aren't you playing the game?",
                                             "just go right",
                                             "please" };

        // IK bullshit
        private float Joint0angleA = 0;
        private float Joint0angleB = 0;

        public DestinedToFall()
        {
            Window.Title = "Destined to Fall";

            graphics = new GraphicsDeviceManager(this)
            {
                GraphicsProfile = GraphicsProfile.HiDef,
                PreferMultiSampling = true
            };

            Content.RootDirectory = "Content";

            r = new Random();
        }

        protected override void Initialize()
        {
            // Fixed 60 Hz steps: the per-update constants in GameLoop (0.1 acceleration, 0.99
            // damping, 10% camera lerp) all assume this rate.
            IsFixedTimeStep = true;
            TargetElapsedTime = TimeSpan.FromSeconds(1 / 60f);

            graphics.PreferredBackBufferWidth = (int)InternalResolution.X * ZOOM;
            graphics.PreferredBackBufferHeight = (int)InternalResolution.Y * ZOOM;

            // Origin works out to about (-213.3, -152) from the 320x180 resolution.
            Camera = new OrthographicCamera(GraphicsDevice)
            {
                Zoom = ZOOM,
                Origin = -InternalResolution / 1.5f - new Vector2(0, 32)
            };

            // Makes the back buffer size set above take effect.
            graphics.ApplyChanges();
            base.Initialize();
        }

        protected override void LoadContent()
        {
            sb = new SpriteBatch(GraphicsDevice);

            // Load sprites
            Font = Content.Load<SpriteFont>("OpenMine");
            MenuTexture = Content.Load<Texture2D>("menu");
            Wheel = new Sprite(Content.Load<Texture2D>("wheel"));
            // The stem rotates around this pixel, so Tilt swings it about that point.
            Stem = new Sprite(Content.Load<Texture2D>("stem")) { Origin = new Vector2(16, 63) };
            PedalStick = new Sprite(Content.Load<Texture2D>("pedal-stick"));
            Pedal = new Sprite(Content.Load<Texture2D>("pedal"));

            Background = new Sprite(Content.Load<Texture2D>("bg")) { Origin = InternalResolution / 2 };
            Middleground = new Sprite(Content.Load<Texture2D>("mg")) { Origin = new Vector2(320, InternalResolution.Y / 2) };
            Foreground = new Sprite(Content.Load<Texture2D>("fg")) { Origin = new Vector2(320, InternalResolution.Y / 2) };

            CloudSprites.Add(new Sprite(Content.Load<Texture2D>("cloud1")));
            CloudSprites.Add(new Sprite(Content.Load<Texture2D>("cloud2")));
            // Each cloud gets sprite 0 or 1, X 0..6999, Y -90..-61 and Z 30..239, since the upper
            // bound of Random.Next is exclusive.
            for (int i = 0; i < 50; i++)
            {
                Clouds.Add(new Cloud(CloudSprites[r.Next(0, 2)], new Vector3(r.Next(0, 7000), r.Next(-90, -60), r.Next(30, 240))));
            }
                
            // Sounds!!!
            ForestAmbience = Content.Load<Song>("ambience-forest");
            CrashSounds.Add(Content.Load<SoundEffect>("crash0"));
            CrashSounds.Add(Content.Load<SoundEffect>("crash1"));
            // Kept as instances so GameLoop can stop, restart and change the volume of the current
            // terrain loop.
            CycleGrass = Content.Load<SoundEffect>("cycle-grass").CreateInstance();
            CycleStone = Content.Load<SoundEffect>("cycle-stone").CreateInstance();
            CycleSand = Content.Load<SoundEffect>("cycle-sand").CreateInstance();
            WinSound = Content.Load<SoundEffect>("win").CreateInstance();
        }

        protected override void Update(GameTime gameTime)
        {
            switch (State)
            {
                case GameState.Menu:
                    MenuUpdate();
                    break;
                case GameState.Playing:
                    GameLoop();
                    break;
                default:
                    throw new Exception("what the fuck");
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Only Space leaves the menu; nothing returns to it.
        /// </summary>
        void MenuUpdate()
        {
            if (Keyboard.GetState().IsKeyDown(Keys.Space))
                State = GameState.Playing;
        }

        void GameLoop()
        {
            // The music starts on the first playing update, not on the menu.
            if (isFirstRun)
            {
                MediaPlayer.Play(ForestAmbience);
                MediaPlayer.Volume = 0.5f;
                isFirstRun = false;
            }

            // A crash's reset is only marked due by its pool thread; it runs here, on the game
            // thread.
            if (isResetDue)
            {
                isResetDue = false;
                Reset();
            }

            KeyboardState kbState = Keyboard.GetState();
            GamePadState padState = GamePad.GetState(PlayerIndex.One);

            // The exit check runs only while playing.
            if (padState.Buttons.Back == ButtonState.Pressed || kbState.IsKeyDown(Keys.Escape))
                Exit();

            // Used to tell whether the wheel moved this update, which decides whether the terrain
            // sound plays or stops.
            Vector2 previousPosition = WheelPosition;

            // Keyboard input
            if (!isCrashed)
            {
                if (kbState.IsKeyDown(Keys.A) || padState.ThumbSticks.Left.X < -0.1f)
                    Velocity += -0.1f;

                if (kbState.IsKeyDown(Keys.D) || padState.ThumbSticks.Left.X > 0.1f)
                    Velocity += 0.1f;
            }

            // 6400 px is 100 of the GUI's 64-px metres, where the text switches to You Win!; Reset
            // never clears Win, so the sound plays once per session.
            if (WheelPosition.X >= 6400 && !Win)
            {
                Win = true;
                WinSound.Play();
            }

            // Limit our velocity to a max of 5 (or a minimum of -5)
            Velocity = (Velocity > MaxVelocity) ? MaxVelocity : Velocity;
            Velocity = (Velocity < -MaxVelocity) ? -MaxVelocity : Velocity;

            // (÷﹏÷)
            WheelPosition += new Vector2(Velocity, 0);

            // Play the correct sound for the terrain
            SoundEffectInstance lastSound = CurrentCycleSound;
            
            // Grass below 3200 and from 6272 on, stone from 3200 to 4800, sand from 4800 to 6272.
            if (WheelPosition.X < 3200 || WheelPosition.X >= 6272)
            {
                CurrentCycleSound = CycleGrass;
            }
            else if (WheelPosition.X >= 3200 && WheelPosition.X < 4800)
            {
                CurrentCycleSound = CycleStone;
            }
            else if (WheelPosition.X >= 4800 && WheelPosition.X < 6272)
            {
                CurrentCycleSound = CycleSand;
            }

            // A terrain change stops the old loop and starts the new one; on the first call
            // lastSound is null.
            if (lastSound != CurrentCycleSound) 
            {
                lastSound?.Stop();
                CurrentCycleSound?.Play();
            }

            // Volume rises linearly with speed up to 0.4: a velocity of 2.5 gives 0.5 × 0.4 = 0.2.
            // When the wheel is exactly still, the sound stops.
            if (previousPosition != WheelPosition)
            {
                if (CurrentCycleSound?.State == SoundState.Playing)
                    CurrentCycleSound.Volume = (Math.Abs(Velocity) / MaxVelocity) * 0.4f;
                else
                    CurrentCycleSound?.Play();
            }
            else
            {
                CurrentCycleSound?.Stop();
            }

            // Speed pushes tilt against the motion, the 1.025 factor grows any tilt each update,
            // and tilt feeds back into velocity. From rest at velocity 1: tilt = -0.3 × 1.025 =
            // -0.3075, and velocity then gains 0.3075 / 2000 ≈ 0.00015.
            if (!CheatMode && !isCrashed)
            {
                Tilt += -Velocity * 0.3f;
                Tilt *= 1.025f;
                Velocity += -(Tilt / 2000f);
            }
            
            // Damping runs even while crashed.
            Velocity *= 0.99f;

            // Lerp camera, clamp it to the bottom left and right
            Camera.Position += (WheelPosition - Camera.Position) * 0.1f;
            Camera.Position = (Camera.Position.X <= -160) ? new Vector2(-160, Camera.Position.Y) : Camera.Position;
            Camera.Position = (Camera.Position.X >= 6560) ? new Vector2(6560, Camera.Position.Y) : Camera.Position;

            // Rotate the wheel and pedals
            WheelAngle = ToDeg(WheelPosition.X / (Wheel.TextureRegion.Height / 2f));
            // The pedals turn at half the wheel's rate.
            PedalAngle = WheelAngle * 0.5f;

            // Reset if we crash
            if (Math.Abs(Tilt) >= 100)
            {
                if (CheatMode)
                {
                    Tilt = 0;
                    Velocity = 0;
                }
                else if (!isCrashed)
                {
                    // Reached once per crash, because isCrashed blocks re-entry; input and tilt
                    // updates stop until Reset.
                    isCrashed = true;
                    Velocity = 0;
                    CrashSounds[r.Next(0, 2)].Play(0.3f, 0, 0);
                    CycleStone.Stop();

                    // A pool thread waits 1.5 s and then marks the reset due for the next update.
                    Task.Run(() =>
                    {
                        // Sleeping on a pool thread keeps the game loop running; the first update
                        // after the 1.5 s acts on the flag.
                        Thread.Sleep(1500);

                        isResetDue = true;
                    });
                }
            }
            
            // Button easter egg
            if (WheelPosition.X <= -320)
            {
                // Passing -320 puts the wheel back at 0 without restarting the music or snapping
                // the camera.
                SoftReset();
                timesGoneLeft++;
                spookAlpha = 1;

                // Same choice as in GameDraw, so the timer matches the line shown.
                string spook = timesGoneLeft >= spookLines.Length ? spookLines[0] : spookLines[timesGoneLeft];

                // Allows about 3 words per second, with a floor of 60 frames: "what do you think
                // is behind there?" has 7 words, and 7 / 3 × 60 = 140 frames.
                spookFrameTimer = Math.Max(60, (int)((spook.Count(x => x == ' ') + 1) / 3f * 60));
            }

            // Nein, gehen Sie nach rechts.
            if (WheelPosition.X > 6720)
            {
                // A hard wall at 6720; velocity is zeroed so the wheel stops against it.
                WheelPosition = new Vector2(6720, WheelPosition.Y);
                Velocity = 0;
            }
        }

        /// <summary>
        /// Full reset after a crash: restarts the ambience from the start and snaps the camera onto
        /// the wheel; Y is left as it is.
        /// </summary>
        void Reset()
        {
            MediaPlayer.Play(ForestAmbience);
            // Set everything back to 0, including X
            Tilt = 0;
            Velocity = 0;
            WheelPosition.X = 0;
            Camera.Position = WheelPosition;
            isCrashed = false;
        }

        /// <summary>
        /// Like Reset, but leaves the music and camera alone, so the camera glides back from the
        /// left edge.
        /// </summary>
        void SoftReset()
        {
            Tilt = 0;
            Velocity = 0;
            WheelPosition.X = 0;
            isCrashed = false;
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            switch (State)
            {
                case GameState.Menu: 
                    MenuDraw();
                    break;
                case GameState.Playing: 
                    GameDraw();
                    break;
                default:
                    throw new Exception("what the fuck");
            }

            base.Draw(gameTime);
        }

        void MenuDraw()
        {
            // Screen space with no camera; PointClamp keeps the pixel art sharp when the menu is
            // scaled by ZOOM.
            sb.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null, null, null);

            sb.Draw(MenuTexture, Vector2.Zero, null, Color.White, 0, Vector2.Zero, new Vector2(ZOOM), SpriteEffects.None, 0);

            sb.End();
        }

        void GameDraw()
        {
            // World-space batch using the camera view; Deferred draws in call order, so the calls
            // below paint from back to front.
            sb.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null, null, Camera.GetViewMatrix());

            // Background
            Background.Draw(sb, Camera.Position + new Vector2(0, -24), 0, Vector2.One);

            // Clouds
            foreach (Cloud cloud in Clouds)
            {
                // Clouds shift by half the camera's X for parallax and scale by Z/240; Count runs
                // here, so cloud drift is tied to drawn frames.
                cloud.Sprite.Draw(sb, new Vector2(cloud.Position.X + Camera.Position.X / CLOUD_PARALLAX_FACTOR, cloud.Position.Y), 0, Vector2.One * (cloud.Position.Z / 240));
                cloud.Count();
            }

            // Middleground
            Middleground.Draw(sb, new Vector2(Camera.Position.X / 12, -24), 0, Vector2.One);

            // IK
            if (IKLegs)
            {
                Vector2 pt0 = WheelPosition + new Vector2(0, -48);
                Vector2 pt1 = WheelPosition + new Vector2(32 * (float)Math.Cos(ToRad(Joint0angleA + 90)),
                                                          32 * (float)Math.Sin(ToRad(Joint0angleA + 90)));
                Vector2 pt2 = WheelPosition + new Vector2(8 * (float)Math.Cos(ToRad(PedalAngle - 90)),
                                                          8 * (float)Math.Sin(ToRad(PedalAngle - 90)));

                float l = Vector2.Distance(pt0, pt1);
                float m = Vector2.Distance(pt1, pt2);
                float n = Vector2.Distance(pt0, pt2);

                // https://circuitcellar.com/research-design-hub/foundations-for-innovation/creating-an-algorithm-for-the-inverse-kinematics-of-a-two-link-arm/
                float t0 = ToDeg((float)Math.Acos((n * n + l * l - m * m) / (2 * n * l)));
                float t1 = ToDeg((float)Math.Acos((m * m + l * l - n * n) / (2 * m * l)));

                Vector2 diff = pt2 - pt0;

                float T0 = ToDeg((float)Math.Atan2(diff.Y, diff.X));

                float A = T0 - t0;
                float B = 180 - t1;

                Joint0angleA = A;

                pt1 = pt0 + new Vector2((float)Math.Cos(ToRad(A)), (float)Math.Sin(ToRad(A))) * 32;

                PedalStick.Draw(sb, pt0, ToRad(A - 90), Vector2.One * ZOOM);
                PedalStick.Draw(sb, pt1, ToRad(B - 90), Vector2.One * ZOOM);
            }

            // Pedals, stem, and wheel
            Pedal.Draw(sb, WheelPosition + new Vector2(8 * (float)Math.Cos(ToRad(PedalAngle - 90)),
                                                       8 * (float)Math.Sin(ToRad(PedalAngle - 90))), 0, Vector2.One);
            // The back pedal sits 8 px from the hub at PedalAngle - 90, and its crank points
            // opposite the front one at +180; both are drawn before the wheel, so the wheel covers
            // them.
            PedalStick.Draw(sb, WheelPosition, ToRad(PedalAngle + 180), Vector2.One);
            Wheel.Draw(sb, WheelPosition, ToRad(WheelAngle), Vector2.One);
            // Tilt is in degrees, so the stem leans by the same value that causes a crash at 100.
            Stem.Draw(sb, WheelPosition, ToRad(Tilt), Vector2.One);
            // The front crank and pedal are drawn last, so they overlap the wheel and stem.
            PedalStick.Draw(sb, WheelPosition, ToRad(PedalAngle), Vector2.One);
            Pedal.Draw(sb, WheelPosition + new Vector2(8 * (float)Math.Cos(ToRad(PedalAngle + 90)),
                                                       8 * (float)Math.Sin(ToRad(PedalAngle + 90))), 0, Vector2.One);

            // Foreground
            Foreground.Draw(sb, new Vector2(0, -24), 0, Vector2.One);

            // IK Part 2
            if (IKLegs)
            {
                Vector2 pt0 = WheelPosition + new Vector2(0, -48);
                Vector2 pt1 = WheelPosition + new Vector2(32 * (float)Math.Cos(ToRad(Joint0angleB + 90)),
                                                          32 * (float)Math.Sin(ToRad(Joint0angleB + 90)));
                Vector2 pt2 = WheelPosition + new Vector2(8 * (float)Math.Cos(ToRad(PedalAngle + 90)),
                                                          8 * (float)Math.Sin(ToRad(PedalAngle + 90)));

                float l = Vector2.Distance(pt0, pt1);
                float m = Vector2.Distance(pt1, pt2);
                float n = Vector2.Distance(pt0, pt2);


                float t0 = ToDeg((float)Math.Acos((n * n + l * l - m * m) / (2 * n * l)));
                float t1 = ToDeg((float)Math.Acos((m * m + l * l - n * n) / (2 * m * l)));

                Vector2 diff = pt2 - pt0;

                float T0 = ToDeg((float)Math.Atan2(diff.Y, diff.X));

                float A = T0 - t0;
                float B = 180 - t1;

                Joint0angleB = A;

                pt1 = pt0 + new Vector2((float)Math.Cos(ToRad(A)), (float)Math.Sin(ToRad(A))) * 32;

                PedalStick.Draw(sb, pt0, ToRad(A - 90), Vector2.One * ZOOM);
                PedalStick.Draw(sb, pt1, ToRad(B - 90), Vector2.One * ZOOM);
            }

            sb.End();
            // This batch has no view matrix, so text is placed in back-buffer pixels and scaled by
            // ZOOM.
            sb.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, null);

            // GUI
            string text = (WheelPosition.X / 64) < 100 ? $"{Math.Floor(WheelPosition.X / 64)}m" : "You Win!";
            // Measured in font pixels and multiplied by ZOOM to match the text's scale,
            // right-aligned 2 px from the edge.
            sb.DrawString(Font, text, new Vector2(InternalResolution.X - Font.MeasureString(text).X - 2, 2) * ZOOM, Color.White, 0, Vector2.Zero, new Vector2(ZOOM), SpriteEffects.None, 0);

            // Drawn one text height plus 4 font px below the distance.
            if (Math.Floor(WheelPosition.X / 64) == 69)
                sb.DrawString(Font, "nice", new Vector2(InternalResolution.X - Font.MeasureString("nice").X - 2, Font.MeasureString(text).Y + 4) * ZOOM, Color.White, 0, Vector2.Zero, new Vector2(ZOOM), SpriteEffects.None, 0);

            
            try
            {
                // Button easter egg
                string spook = timesGoneLeft >= spookLines.Length ? spookLines[0] : spookLines[timesGoneLeft];

                // The timer counts down by one per draw, then alpha falls by 0.05 per draw, so the
                // fade takes 20 draws.
                if (spookAlpha > 0)
                {
                    sb.DrawString(Font, spook, new Vector2(InternalResolution.X / 2 - Font.MeasureString(spook).X / 2,
                                                                InternalResolution.Y / 2 - Font.MeasureString(spook).Y / 2) * ZOOM,
                                                                Color.White * spookAlpha, 0, Vector2.Zero, new Vector2(ZOOM), SpriteEffects.None, 0);

                    if (spookFrameTimer > 0)
                        spookFrameTimer--;
                    else
                        spookAlpha -= 0.05f;
                }
            }
            catch { }

            sb.End();
        }

        /// <summary>
        /// Converts degrees to radians; the game keeps angles in degrees and converts them for the
        /// draw calls.
        /// </summary>
        public static float ToRad(float deg)
        {
            return deg * (MathHelper.Pi / 180);
        }

        /// <summary>
        /// Converts radians to degrees, the inverse of ToRad.
        /// </summary>
        public static float ToDeg(float rad)
        {
            return rad / (MathHelper.Pi / 180);
        }
    }
}
