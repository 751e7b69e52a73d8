/*
 * Holds a rectangle as top, left, height and width integers, given in that order to the
 * constructor and writable afterwards.
 */
namespace DORLATIX.Controls.Managers.Graph
{
    public class RequestorCoords
    {
        public int Top { get; set; }
        public int Left { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }

        public RequestorCoords(int top, int left, int height, int width)
        {
            Top = top;
            Left = left;
            Height = height;
            Width = width;
        }
    }
}
