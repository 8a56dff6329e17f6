/*
 * Holds a mutable sample: integer x and y coordinates paired with one integer value.
 */
namespace BrariVio
{
    public class HMSample
    {
        public int x;
        public int y;
        public int zval;

        public HMSample()
        {
        }

        /// <summary>
        /// The val argument is stored in zval; the parameterless constructor leaves all three
        /// fields at zero.
        /// </summary>
        public HMSample(int x, int y, int val)
        {
            this.x = x;
            this.y = y;
            this.zval = val;
        }
    }
}
