/*
 * Keeps a width-by-height grid of result cells, indexed [x, y], whose signal levels are set to
 * -128 at construction and by each Reset.
 */
namespace BrariVio
{
    public class ResultMatrix
    {
        int mwidth;
        int mheight;
        public ResultMatrixCell[,] mdata;
        public void Reset()
        {
            for (int i = 0; i < mwidth; i++)
                for (int j = 0; j < mheight; j++)
                {
                    mdata[i, j].signal_level = -128;
                }
        }
        public ResultMatrix(int x, int y)
        {
            mwidth=x;
            mheight=y;
            mdata = new ResultMatrixCell[mwidth, mheight];
            Reset();
        }
    }
}
