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
    }
}
