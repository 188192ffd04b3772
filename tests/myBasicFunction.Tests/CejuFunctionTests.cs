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

        [Fact]
        public void AverageThresholdAndBrightnessLeaveOutZeros()
        {
            Mat image = new Mat(2, 2, MatType.CV_8UC1);
            image.SetArray(new byte[] { 0, 100, 200, 0 });
            CejuFunction.AverageThreshold(image, out double threshold);
            Assert.Equal(150, threshold);
            Assert.Equal(2.5, CejuFunction.AverageBrightness(new[,] { { 0, 2.0 }, { 3.0, 0 } }));
        }

        [Fact]
        public void GlueAreaFindsTheBrightSpot()
        {
            Mat contour = new Mat(200, 300, MatType.CV_8UC1, Scalar.All(0));
            Cv2.Line(contour, new Point(0, 150), new Point(299, 150), Scalar.All(255));
            Mat red = new Mat(200, 300, MatType.CV_8UC1, Scalar.All(40));
            Cv2.Rectangle(red, new Point(120, 60), new Point(179, 89), Scalar.All(200), -1);
            CejuFunction.GlueArea(contour, red, out Mat result, 20, 180, 20, 280);
            // The 3x3 blur lifts the ring around the spot over the mean, so 119-180 x 59-90 pass the
            // threshold; the 10x1 erosion (anchor 5) keeps columns 124-176 of it.
            Assert.Equal(new Rect(124, 59, 53, 32), Cv2.BoundingRect(result));
            Assert.Equal(53 * 32, Cv2.CountNonZero(result.InRange(255, 255)));
        }

        [Fact]
        public void WaistsAreTheColumnsAtTheContourSides()
        {
            Mat image = new Mat(200, 1500, MatType.CV_8UC1, Scalar.All(0));
            Cv2.Rectangle(image, new Point(300, 50), new Point(1199, 150), Scalar.All(255), -1);
            CejuFunction.GetWaist(image, out int[] upperWaist, 60, 140, 700);
            Assert.Equal(new[] { 300, 1199 }, upperWaist);
            CejuFunction.GetLowerWaist(image, out int[] lowerWaist, 60, 170, new[] { 100, 0, 0, 1300 });
            Assert.Equal(new[] { 299, 1200 }, lowerWaist);
        }

        [Fact]
        public void UpperAndLowerLinesOfTheDataArea()
        {
            // A neck at rows 150-159, a chamfered row band at 160-169 and the body at 170-249.
            Mat image = new Mat(400, 400, MatType.CV_8UC1, Scalar.All(0));
            Cv2.Rectangle(image, new Point(180, 150), new Point(219, 159), Scalar.All(255), -1);
            Cv2.Rectangle(image, new Point(110, 160), new Point(289, 169), Scalar.All(255), -1);
            Cv2.Rectangle(image, new Point(100, 170), new Point(299, 249), Scalar.All(255), -1);
            CejuFunction.BRIVANORDataArea(image, out int[] dataArea);
            Assert.Equal(new[] { 150, 250, 99, 300 }, dataArea);
            int[,] data = BasFunction.InterceptArray(BasFunction.ConversionRange(BasFunction.Mat2Array(image)), 150, 250, 99, 300);

            // Row 10 is the first with over 4/5 of 201 columns white: columns 110-289, 11-190 here.
            CejuFunction.UpperLine(data, dataArea, out int[] upperX);
            Assert.Equal(new[] { 11, 191 }, upperX);
            // Column 50 (image column 149) is white from row 10 to the last row, 99.
            CejuFunction.LowerLine(data, 50, out int upperY, out int lowerY);
            Assert.Equal(10, upperY);
            Assert.Equal(99, lowerY);
        }

        [Fact]
        public void SplitAreaBlanksTheNarrowSideAndTheTop()
        {
            Mat right = Bands(600, 1500, 100, 299, 500, 1299);
            Cv2.Rectangle(right, new Point(600, 0), new Point(699, 299), Scalar.All(255), -1);
            CejuFunction.SplitArea(right, BasFunction.Mat2Array(right), "right", out Mat result);
            Assert.Equal(800 * 150, Cv2.CountNonZero(result));
            Assert.Equal(800 * 150, Cv2.CountNonZero(result[350, 500, 500, 1300]));

            Mat left = Bands(600, 1500, 100, 899, 1100, 1299);
            CejuFunction.SplitArea(left, BasFunction.Mat2Array(left), "left", out result);
            Assert.Equal(800 * 150, Cv2.CountNonZero(result[350, 500, 100, 900]));
            Assert.Equal(800 * 150, Cv2.CountNonZero(result));

            Mat other = Bands(600, 1500, 100, 299, 500, 1299);
            CejuFunction.SplitArea(other, BasFunction.Mat2Array(other), "up", out result);
            Assert.Equal(1000 * 150, Cv2.CountNonZero(result));
        }
    }
}
