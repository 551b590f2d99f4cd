/*
 * A board coordinate held by value, with x the file and y the rank. Equality compares both fields,
 * so the struct works as a dictionary key, as in Drawer.drawTileValues.
 */
namespace Chess
{
    struct Point2D
    {
        public int x;
        public int y;

        public override bool Equals(object obj)
        {
            if (obj is Point2D)
            {
                var p = (Point2D)obj;
                return x == p.x && y == p.y;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The hash is unique across an 8x8 board and runs from 0 to 63; for example, (4,7)
            // gives 39.
            return x * 8 + y;
        }

        public override string ToString()
        {
            // (0,0) prints "a1" and (4,7) prints "e8".
            return ((char)(x + 'a')) + (y + 1).ToString();
        }

        public Point2D(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
