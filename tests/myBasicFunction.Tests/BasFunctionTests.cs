/*
 * Checks the static helpers of BasFunction with xUnit facts. Each fact builds small int or double
 * arrays, or OpenCvSharp Mats, and compares the results with values worked out by hand. The facts
 * share no state. Most Mats are filled with SetArray in row-major order, so each expected value
 * can be traced from the literals. Many helpers answer through out parameters, and some return the
 * very array they were given.
 */
using OpenCvSharp;
using Xunit;

namespace myBasicFunction.Tests
{
    public class BasFunctionTests
    {
        [Fact]
        public void SumAddsByColumnRowOrAll()
        {
            int[,] grid = { { 1, 2, 3 }, { 4, 5, 6 } };
            // Mode 1 gives column sums (1+4, 2+5, 3+6) and mode 2 gives row sums (1+2+3, 4+5+6).
            Assert.Equal(new[] { 5, 7, 9 }, BasFunction.Sum(grid, 1));
            Assert.Equal(new[] { 6, 15 }, BasFunction.Sum(grid, 2));
            // Mode 3 gives the grand total, and mode 4 returns a single 0.
            Assert.Equal(new[] { 21 }, BasFunction.Sum(grid, 3));
            Assert.Equal(new[] { 0 }, BasFunction.Sum(grid, 4));

            // 1.5 + 2 + 3 + 0.25 = 6.75.
            BasFunction.Sum(new double[,] { { 1.5, 2 }, { 3, 0.25 } }, out double sumDouble);
            Assert.Equal(6.75, sumDouble);
            BasFunction.Sum(new[] { 3, -1, 7 }, out int sumInt);
            Assert.Equal(9, sumInt);

            Mat mat = new Mat(2, 3, MatType.CV_32SC1);
            mat.SetArray(new[] { 1, 2, 3, 4, 5, 6 });
            // The Mat holds the same 2x3 grid as the array above, so MatSum must give the same
            // column and row sums.
            BasFunction.MatSum(mat, 1, out int[] columns);
            BasFunction.MatSum(mat, 2, out int[] rows);
            Assert.Equal(new[] { 5, 7, 9 }, columns);
            Assert.Equal(new[] { 6, 15 }, rows);
        }

        [Fact]
        public void CountTakesValuesAboveZero()
        {
            // Only 3 and 1 are above zero, so neither zero nor negative values are counted.
            BasFunction.Count(new[] { 3, 0, -2, 1 }, out int count);
            Assert.Equal(2, count);
            BasFunction.Count(new[,] { { 1, 0 }, { -1, 5 } }, out count);
            Assert.Equal(2, count);
            BasFunction.Count(new[,] { { 0.5, 0.0 }, { -0.5, 2.0 } }, out count);
            Assert.Equal(2, count);

            Mat image = new Mat(1, 8, MatType.CV_8UC1);
            image.SetArray(new byte[] { 200, 200, 200, 200, 0, 0, 0, 0 });
            // The four 200 pixels are counted and the four zeros are not.
            BasFunction.Count(image, out count);
            Assert.Equal(4, count);

            Mat ints = new Mat(2, 3, MatType.CV_32SC1);
            ints.SetArray(new[] { 5, 0, -3, 0, 7, 9 });
            BasFunction.MatCount(ints, 1, out int[] columns);
            BasFunction.MatCount(ints, 2, out int[] rows);
            // Each column has one positive value: 5, 7 and 9.
            Assert.Equal(new[] { 1, 1, 1 }, columns);
            // The first row has one positive value (5) and the second has two (7, 9).
            Assert.Equal(new[] { 1, 2 }, rows);
        }

        [Fact]
        public void SetNumberFillsOnlyItsRegion()
        {
            Mat image = new Mat(4, 8, MatType.CV_8UC1, Scalar.All(255));
            BasFunction.SetNumber(image, out Mat result, 1, 3, 2, 5, 0);
            // Rows 1-2 by columns 2-4: 6 of the 32 pixels.
            Assert.Equal(26, Cv2.CountNonZero(result));
            // The indexer takes the same end-exclusive ranges, so the filled block reads all zero.
            Assert.Equal(0, Cv2.CountNonZero(result[1, 3, 2, 5]));
        }

        [Fact]
        public void MaxMinAndChooseSize()
        {
            Assert.Equal(7, BasFunction.Max(new[] { 3, -1, 7, 2 }));
            Assert.Equal(-1, BasFunction.Min(new[] { 3, -1, 7, 2 }));
            // "big" picks the larger of the two sizes and "small" the smaller.
            BasFunction.ChooseSize(2.5, 4, "big", out double result);
            Assert.Equal(4, result);
            BasFunction.ChooseSize(2.5, 4, "small", out result);
            Assert.Equal(2.5, result);
            BasFunction.ChooseSize(2.5, 4, "middle", out result);
            // Any other word leaves the result at 0.
            Assert.Equal(0, result);
        }

        [Fact]
        public void MatToArrays()
        {
            Mat bytes = new Mat(2, 2, MatType.CV_8UC1);
            bytes.SetArray(new byte[] { 0, 255, 7, 1 });
            // Byte pixels are widened to int, so 255 stays 255.
            Assert.Equal(new[,] { { 0, 255 }, { 7, 1 } }, BasFunction.Mat2Array(bytes));

            Mat ints = new Mat(2, 2, MatType.CV_32SC1);
            ints.SetArray(new[] { -5, 70000, 3, 0 });
            // Mat2Array2 gives one array per Mat row, and 70000 shows that full 32-bit values
            // survive.
            int[][] array = BasFunction.Mat2Array2(ints);
            Assert.Equal(new[] { -5, 70000 }, array[0]);
            Assert.Equal(new[] { 3, 0 }, array[1]);
        }

        [Fact]
        public void InterceptCutsOutRegions()
        {
            // Both ends are inclusive: indices 2, 3 and 4 hold 12, 13 and 14.
            Assert.Equal(new[] { 12, 13, 14 }, BasFunction.Intercept(new[] { 10, 11, 12, 13, 14, 15 }, 2, 4));

            int[,] source = { { 1, 2, 3 }, { 4, 5, 6 }, { 7, 8, 9 } };
            int[,] target = { { -1, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 } };
            // Rows 1-2 and columns 0-1 are copied into the same places, the other cells keep -1,
            // and the target itself is returned.
            Assert.Same(target, BasFunction.InterceptArray(source, target, 1, 3, 0, 2));
            Assert.Equal(new[,] { { -1, -1, -1 }, { 4, 5, -1 }, { 7, 8, -1 } }, target);
            // With the extra 10, row 0 columns 1-2 receive 10 - 2 = 8 and 10 - 3 = 7, so that
            // value minus the source cell is written.
            BasFunction.InterceptArray(source, target, 0, 1, 1, 3, 10);
            Assert.Equal(new[,] { { -1, 8, 7 }, { 4, 5, -1 }, { 7, 8, -1 } }, target);
            // Without a target, a new 2x2 array of rows 1-2 and columns 1-2 is returned.
            Assert.Equal(new[,] { { 5, 6 }, { 8, 9 } }, BasFunction.InterceptArray(source, 1, 3, 1, 3));
            double[,] doubles = new double[2, 2];
            BasFunction.InterceptArray(new[,] { { 0.5, 1.5 }, { 2.5, 3.5 } }, doubles, 1, 2, 0, 2);
            // Only row 1 is copied into the zeroed array, so row 0 stays 0.
            Assert.Equal(new[,] { { 0, 0 }, { 2.5, 3.5 } }, doubles);

            Mat image = new Mat(3, 5, MatType.CV_8UC1);
            image.SetArray(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 });
            // Row 1 of the 3x5 image is 6-10 and row 2 is 11-15, so columns 1-3 give 7-9 and
            // 12-14.
            BasFunction.InterceptMat(image, out Mat part, 1, 3, 1, 4);
            Assert.Equal(new[,] { { 7, 8, 9 }, { 12, 13, 14 } }, BasFunction.Mat2Array(part));
        }

        [Fact]
        public void ConversionRangeSetsPositivesToOneInPlace()
        {
            int[,] array = { { 5, 0 }, { -2, 1 } };
            Assert.Same(array, BasFunction.ConversionRange(array));
            Assert.Equal(new[,] { { 1, 0 }, { -2, 1 } }, array);
        }

        [Fact]
        public void OperationArrayAndDotMultiplication()
        {
            int[] array = { 7, -4 };
            BasFunction.OperationArray(array, out int[] result, 2, '+');
            Assert.Equal(new[] { 9, -2 }, result);
            BasFunction.OperationArray(array, out result, 2, '-');
            Assert.Equal(new[] { 5, -6 }, result);
            BasFunction.OperationArray(array, out result, 2, '*');
            Assert.Equal(new[] { 14, -8 }, result);
            BasFunction.OperationArray(array, out result, 2, '/');
            // Integer division truncates: 7 / 2 = 3 and -4 / 2 = -2.
            Assert.Equal(new[] { 3, -2 }, result);
            BasFunction.OperationArray(array, out result, 2, '%');
            // '%' yields zeros rather than remainders, since 7 % 2 would be 1.
            Assert.Equal(new[] { 0, 0 }, result);

            double[,] a = { { 1, 2 }, { 3, 4 } };
            // Rows 0-1 of column 1 are squared (2 * 2 = 4, 4 * 4 = 16), and column 0 stays 0.
            BasFunction.DotMultiplication(a, a, out double[,] product, 0, 2, 1, 2);
            Assert.Equal(new double[,] { { 0, 4 }, { 0, 16 } }, product);
        }

        [Fact]
        public void FindGivesRowAndColumnInRowMajorOrder()
        {
            BasFunction.Find(new[,] { { 0, 3, 0 }, { 2, 0, -1 }, { 0, 0, 1 } }, out int[,] points);
            // The -1 at (1, 2) is skipped, so only positive cells are listed, as row-column pairs.
            Assert.Equal(new[,] { { 0, 1 }, { 1, 0 }, { 2, 2 } }, points);
            BasFunction.Find(new int[2, 2], out points);
            // An all-zero grid gives an array with no rows.
            Assert.Equal(0, points.GetLength(0));
        }

        [Fact]
        public void DistanceAndZeros()
        {
            BasFunction.Distance(new double[] { 1, 1 }, new double[] { 4, 5 }, out double distance);
            // The offsets 3 and 4 make a 3-4-5 triangle.
            Assert.Equal(5, distance);
            BasFunction.Zeros(2, 3, out int[,] ints);
            Assert.Equal(new int[2, 3], ints);
            BasFunction.Zeros(3, 1, out double[,] doubles);
            Assert.Equal(new double[3, 1], doubles);
        }
    }
}
