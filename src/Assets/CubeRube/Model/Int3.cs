namespace Assets.CubeRube.Model
{
    /// <summary>
    /// A cell of the cube's grid. A struct, so that each array element holds its own and Set works
    /// on a field of one.
    /// </summary>
    public struct Int3
    {
        public int X;
        public int Y;
        public int Z;

        public Int3(int x, int y, int z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public void Set(int x, int y, int z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
