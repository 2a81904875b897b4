namespace BraraTor.UI.Controls.Custom.SignaturePad
{
    /// <summary>
    /// One point of a drawn signature stroke.
    /// </summary>
    public struct DrawPoint
    {
        public DrawPoint(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; }

        public float Y { get; }
    }
}
