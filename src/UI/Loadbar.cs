using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio.UI
{
    public delegate void LoadDone();

    public class Loadbar : Base
    {
        // Width in pixels of the filled part of the bar
        private float FillWidth = 0f;

        // This is just the percentage
        private int Percent = 0;

        // The raw progress value as it was last loaded
        public float SaveProg = 0f;

        // Font used to display text
        private SpriteFont _Font;

        // Event if you want to listen when the load bar is finished
        public event LoadDone Done;

        private float Max = 100f;                                   // Max load amount
        private Color ProgressColor = new Color(0f, 0.6f, 0.8f);    // Progress color
        private Color TextColor = Color.Black;                      // Percentage color

        private bool Hiden = false;                                 // If the load bar is hiden

        public Loadbar(Base Parent = null) : base(Parent) {}        // Just the constructor

        // Load max 
        public void LoadMax(float Mx)
        {
            Max = Mx; // Set the load max
        }

        // Load the progress of the load bar
        public void LoadProgress(float Progress)
        {
            // if the progress is smaller than the max
            if(Progress <= Max)
            {
                // transform this
                FillWidth = Progress / Max * GetWidth();

                // Set the percentage
                Percent = (int)(Progress / Max * 100f);

                // save the progress
                SaveProg = Progress;

                // If the load is done execute the call back of the parent
                if (Progress == Max)
                {
                    // set the percentage to 100
                    Percent = 100;

                    // execute the events that the user is listening to
                    if (Done != null) Done();
                }
            }
        }

        // Hide the load bar
        public void Hide(bool e)
        {
            Hiden = e; // toggle hide
        }

        // Get the progress
        public float GetProgress()
        {
            return SaveProg; // return the save progress to the user
        }

        // Get the max progress
        public float GetMaxProgress()
        {
            return Max; // return the max progress cap
        }

        // Set the progress color
        public void SetProgressColor(Color Col)
        {
            ProgressColor = Col;
        }

        // Set the name color
        public void SetProgressTextColor(Color Col)
        {
            TextColor = Col;
        }

        // Set the font
        public void SetFont(string Font)
        {
            _Font = G.Content.Load<SpriteFont>("Fonts/" + Font);
        }

        // Get the font
        public SpriteFont GetFont()
        {
            return _Font;
        }

        // Render the load bar
        public override void Render(SpriteBatch batch)
        {

            // If the load bar is hiden we dont need to render
            if (!Hiden)
            {
                // Loadbar
                Rectangle Outer = new Rectangle(AbsX(), AbsY(), GetWidth(), GetHeight());
                Rectangle Inner = new Rectangle(Outer.X + 1, Outer.Y + 1, Outer.Width - 2, Outer.Height - 2);
                Rectangle ProgressRect = new Rectangle(Outer.X + 1, Outer.Y + 1, (int)FillWidth - 2, Outer.Height - 2);

                batch.Draw(G.guiMgr.ShapeRectangle, Outer, Color.Black); // Black Outter
                batch.Draw(G.guiMgr.ShapeRectangle, Inner, Color.White); // White  Middle

                // Frame
                float w = GetWidth() - (GetWidth() * 0.03f);
                float h = GetHeight() - (GetHeight() * 0.03f);
                

                // Progress
                if (FillWidth > 0)
                    batch.Draw(G.guiMgr.ShapeRectangle, ProgressRect, ProgressColor);

                // Progeress percentage text
                Vector2 FontMeasure = _Font.MeasureString(Percent.ToString() + "%");
                batch.DrawString(_Font, Percent.ToString() + "%", new Vector2(AbsX() + ((w - FontMeasure.X) / 2f), AbsY() + ((h - FontMeasure.Y) / 2f)), TextColor);
            }


        }
    }
}
