using OpenCvSharp;
using Xunit;
using myBasicFunction;

namespace myBasicFunction.Tests
{
    public class BasFunctionTests
    {
        [Fact]
        public void SumAddsByColumnRowOrAll()
        {
            int[,] grid = { { 1, 2, 3 }, { 4, 5, 6 } };
            Assert.Equal(new[] { 5, 7, 9 }, BasFunction.Sum(grid, 1));
            Assert.Equal(new[] { 6, 15 }, BasFunction.Sum(grid, 2));
            Assert.Equal(new[] { 21 }, BasFunction.Sum(grid, 3));
            Assert.Equal(new[] { 0 }, BasFunction.Sum(grid, 4));

            BasFunction.Sum(new double[,] { { 1.5, 2 }, { 3, 0.25 } }, out double sumDouble);
            Assert.Equal(6.75, sumDouble);
            BasFunction.Sum(new[] { 3, -1, 7 }, out int sumInt);
            Assert.Equal(9, sumInt);

            Mat mat = new Mat(2, 3, MatType.CV_32SC1);
            mat.SetArray(new[] { 1, 2, 3, 4, 5, 6 });
            BasFunction.MatSum(mat, 1, out int[] columns);
            BasFunction.MatSum(mat, 2, out int[] rows);
            Assert.Equal(new[] { 5, 7, 9 }, columns);
            Assert.Equal(new[] { 6, 15 }, rows);
        }

        [Fact]
        public void CountTakesValuesAboveZero()
        {
            BasFunction.Count(new[] { 3, 0, -2, 1 }, out int count);
            Assert.Equal(2, count);
            BasFunction.Count(new[,] { { 1, 0 }, { -1, 5 } }, out count);
            Assert.Equal(2, count);
            BasFunction.Count(new[,] { { 0.5, 0.0 }, { -0.5, 2.0 } }, out count);
            Assert.Equal(2, count);

            Mat image = new Mat(1, 8, MatType.CV_8UC1);
            image.SetArray(new byte[] { 200, 200, 200, 200, 0, 0, 0, 0 });
            BasFunction.Count(image, out count);
            Assert.Equal(4, count);

            Mat ints = new Mat(2, 3, MatType.CV_32SC1);
            ints.SetArray(new[] { 5, 0, -3, 0, 7, 9 });
            BasFunction.MatCount(ints, 1, out int[] columns);
            BasFunction.MatCount(ints, 2, out int[] rows);
            Assert.Equal(new[] { 1, 1, 1 }, columns);
            Assert.Equal(new[] { 1, 2 }, rows);
        }

        [Fact]
        public void SetNumberFillsOnlyItsRegion()
        {
            Mat image = new Mat(4, 8, MatType.CV_8UC1, Scalar.All(255));
            BasFunction.SetNumber(image, out Mat result, 1, 3, 2, 5, 0);
            // Rows 1-2 by columns 2-4: 6 of the 32 pixels.
            Assert.Equal(26, Cv2.CountNonZero(result));
            Assert.Equal(0, Cv2.CountNonZero(result[1, 3, 2, 5]));
        }
    }
}
