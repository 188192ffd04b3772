using OpenCvSharp;
using Xunit;
using myBasicFunction;

namespace myBasicFunction.Tests
{
    public class CejuFunctionTests
    {
        // A black 8-bit image with white filled bands at columns [x0, x1] of rows [350, 499].
        static Mat Bands(int rows, int cols, params int[] x)
        {
            Mat image = new Mat(rows, cols, MatType.CV_8UC1, Scalar.All(0));
            for (int k = 0; k < x.Length; k += 2)
                Cv2.Rectangle(image, new Point(x[k], 350), new Point(x[k + 1], 499), Scalar.All(255), -1);
            return image;
        }

        [Fact]
        public void CropKeepsTheWideBandOfEitherView()
        {
            CejuFunction.Crop(Bands(600, 1500, 100, 299, 500, 1299), "right", out int upper, out int left, out Mat crop);
            Assert.Equal(350, upper);
            Assert.Equal(499, left);
            // Rows 350-497 and columns 499 (the gap) to 1298.
            Assert.Equal(new Size(800, 148), crop.Size());
            Assert.Equal(0, Cv2.CountNonZero(crop.Col(0)));
            Assert.Equal(799 * 148, Cv2.CountNonZero(crop));

            CejuFunction.Crop(Bands(600, 1500, 100, 899, 1100, 1299), "left", out upper, out left, out crop);
            Assert.Equal(350, upper);
            Assert.Equal(100, left);
            Assert.Equal(new Size(800, 148), crop.Size());
            Assert.Equal(800 * 148, Cv2.CountNonZero(crop));

            CejuFunction.Crop(Bands(600, 1500, 100, 299, 500, 1299), "up", out _, out left, out crop);
            Assert.Equal(0, left);
            Assert.True(crop.Empty());
        }
    }
}
