using OpenCvSharp;
using Xunit;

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

        // The box around the pixels of the colour, after checking that no other colour was drawn on
        // the black image.
        static Rect Drawn(Mat image, Scalar colour)
        {
            Mat drawn = image.InRange(colour, colour);
            Assert.Equal(image.Total() - Cv2.CountNonZero(image.InRange(Scalar.All(0), Scalar.All(0))), Cv2.CountNonZero(drawn));
            return Cv2.BoundingRect(drawn);
        }

        [Fact]
        public void CropKeepsTheWideBandOfEitherView()
        {
            CejuFunction.Crop(Bands(600, 1500, 100, 299, 500, 1299), "right", out int upper, out int left, out Mat crop);
            Assert.Equal(350, upper);
            Assert.Equal(499, left);
            // Rows 350-499 and columns 499 (the gap) to 1299.
            Assert.Equal(new Size(801, 150), crop.Size());
            Assert.Equal(0, Cv2.CountNonZero(crop.Col(0)));
            Assert.Equal(800 * 150, Cv2.CountNonZero(crop));

            CejuFunction.Crop(Bands(600, 1500, 100, 899, 1100, 1299), "left", out upper, out left, out crop);
            Assert.Equal(350, upper);
            Assert.Equal(100, left);
            Assert.Equal(new Size(800, 150), crop.Size());
            Assert.Equal(800 * 150, Cv2.CountNonZero(crop));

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

            // Row 10 is the first with over 4/5 of 201 columns white: columns 110-289, 11-190 here,
            // so its first white column and the first empty one after it.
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

        [Fact]
        public void MiddleAndDataAreas()
        {
            // A full-height band at columns 600-799, a line at row 40 over columns 100-1299 and two
            // upright lines at columns 300 and 1100, rows 5-39.
            Mat image = new Mat(100, 1400, MatType.CV_8UC1, Scalar.All(0));
            Cv2.Rectangle(image, new Point(600, 0), new Point(799, 99), Scalar.All(255), -1);
            Cv2.Line(image, new Point(100, 40), new Point(1299, 40), Scalar.All(255));
            Cv2.Line(image, new Point(300, 5), new Point(300, 39), Scalar.All(255));
            Cv2.Line(image, new Point(1100, 5), new Point(1100, 39), Scalar.All(255));
            int[] middle = CejuFunction.GetMiddleArea(image);
            Assert.Equal(new[] { 600, 799 }, middle);
            // From row 40 down every column is filled: 60 white, 95 at the upright lines, 100 in
            // the band.
            Assert.Equal(new[] { 300, 600, 799, 1100 }, CejuFunction.GetDataArea(image, middle));
        }

        [Fact]
        public void ExtractLinesFindsHorizontalEdges()
        {
            // Columns 2-7: a 2 at row 20 (column 2), lines at rows 30 and 48, row 100 in columns
            // 2-5 only, row 110, and a block at rows 130-170.
            int[,] array = new int[200, 10];
            array[20, 2] = 2;
            for (int i = 2; i < 8; i++)
            {
                array[30, i] = array[48, i] = array[110, i] = 1;
                array[100, i] = i < 6 ? 1 : 0;
                for (int j = 130; j <= 170; j++) array[j, i] = 1;
            }
            CejuFunction.ExtractLines(array, out int[,] line, out double average, 2, 8);
            Assert.Equal(30, average);
            Assert.Equal(1, line[30, 2]);
            CejuFunction.ExtractLines(array, out average, 2, 8);
            Assert.Equal(170 / 6.0, average);

            // From 30 the band starts at rows 50-79, so row 48 is passed over; it moves down to
            // rows 85-114, where the four hits on row 100 and two on row 110 make 5 or more.
            CejuFunction.ExtractLines(array, out line, out average, 2, 8, 30);
            Assert.Equal((4 * 100 + 2 * 110) / 6.0, average);
            Assert.Equal(1, line[110, 7]);
            CejuFunction.ExtractLines(array, out average, 2, 8, 30);
            Assert.Equal((4 * 100 + 2 * 110) / 6.0, average);
            // Upward from 110 the band starts at rows 95-61, so row 100 is passed over; at rows
            // 80-46 each column is read from the bottom up.
            CejuFunction.ExtractLines2(array, out average, 2, 8, 110);
            Assert.Equal(48, average);
            // From 110 the block fills rows 130-169; the first empty row in 145-174 is 171.
            CejuFunction.ExtractLinesNew(array, out average, 2, 8, 110);
            Assert.Equal(171, average);
        }

        [Fact]
        public void ExtractVerticalLinesFindsUprightEdges()
        {
            // Rows 2-7: lines at columns 100, 152 and 170, and at column 118 in rows 2-5 only.
            int[,] array = new int[10, 200];
            for (int i = 2; i < 8; i++)
            {
                array[i, 100] = array[i, 152] = array[i, 170] = 1;
                array[i, 118] = i < 6 ? 1 : 0;
            }
            CejuFunction.ExtractVerticalLines(array, out double result, 2, 8);
            Assert.Equal(170, result);
            CejuFunction.ExtractVerticalLines2(array, out result, 2, 8);
            Assert.Equal(100, result);
            // Left of 170 the window starts at columns 150-121, so 152 is passed over; the four
            // hits on 118 are too few until the window reaches 125-96 and adds 100 in rows 6-7.
            CejuFunction.ExtractVerticalLines(array, out result, 2, 8, 170);
            Assert.Equal((4 * 118 + 2 * 100) / 6, result);
            // Right of 134 the window starts at columns 154-183, so 152 is passed over.
            CejuFunction.ExtractVerticalLines2(array, out result, 2, 8, 134);
            Assert.Equal(170, result);
        }

        [Fact]
        public void GetApertureScansOutFromTheMiddle()
        {
            // A body from row 30 over columns 100-299 and from row 70 elsewhere.
            int[,] array = new int[100, 400];
            for (int i = 0; i < 100; i++)
                for (int j = 20; j < 380; j++)
                    array[i, j] = i >= (j >= 100 && j < 300 ? 30 : 70) ? 1 : 0;
            CejuFunction.GetAperture(array, out int[] aperture, 50, 50, new[] { 180, 219 }, new[] { 20, 0, 0, 380 });
            Assert.Equal(new[] { 99, 300 }, aperture);
        }

        [Fact]
        public void GetKongtongTakesTheNearestPointsBetweenTheApertures()
        {
            int[,] line = new int[20, 20];
            line[5, 5] = line[8, 9] = line[12, 15] = 1;
            // Column 19 is outside the region, though nearest to the right aperture.
            line[14, 19] = 1;
            CejuFunction.GetKongtong(line, new[] { 2, 1 }, new[] { 15, 19 }, out double[] kongtong, out int[] left, out int[] right);
            Assert.Equal(new double[] { 5, 5 }, kongtong);
            Assert.Equal(new[] { 5, 5 }, left);
            Assert.Equal(new[] { 12, 15 }, right);
        }

        [Fact]
        public void CurveVertexTakesTheExtremeNearerTheMiddle()
        {
            int[,] line = new int[30, 30];
            line[10, 2] = line[12, 20] = 1;
            line[4, 11] = line[13, 5] = 1;
            CejuFunction.CurveVertex(line, new[] { 10, 2 }, new[] { 12, 20 }, out int[] vertex, out double middleY);
            Assert.Equal(11, middleY);
            Assert.Equal(new[] { 4, 11 }, vertex);

            line[4, 11] = 0;
            line[7, 4] = line[16, 10] = 1;
            CejuFunction.CurveVertex(line, new[] { 10, 2 }, new[] { 12, 20 }, out vertex, out middleY);
            Assert.Equal(new[] { 16, 10 }, vertex);
        }

        [Fact]
        public void InsideLinesFindTheCrackRow()
        {
            // Dark cracks at rows 25-27 and 48-52 in a bright region of rows 20-79, columns 50-149.
            Mat image = new Mat(100, 200, MatType.CV_8UC1, Scalar.All(200));
            Cv2.Rectangle(image, new Point(0, 25), new Point(199, 27), Scalar.All(0), -1);
            Cv2.Rectangle(image, new Point(0, 48), new Point(199, 52), Scalar.All(0), -1);
            // Their edges lie on rows 24-25, 27-28, 47-48 and 52-53.
            CejuFunction.InsideLine(image, 20, 80, 50, 150, out double mean);
            Assert.Equal(304 / 8.0, mean);
            // The middle half is rows 35-64: the first full row there is 48.
            CejuFunction.InsideLine2(image, 20, 80, 50, 150, out mean);
            Assert.Equal(48, mean);
        }

        [Fact]
        public void SeparateRGBSplitsTheChannels()
        {
            Mat image = new Mat(1, 2, MatType.CV_8UC3);
            image.Set(0, 0, new Vec3b(1, 2, 3));
            image.Set(0, 1, new Vec3b(40, 50, 60));
            CejuFunction.SeparateRGB(image, out Mat blue, out Mat green, out Mat red);
            Assert.Equal(new[,] { { 1, 40 } }, BasFunction.Mat2Array(blue));
            Assert.Equal(new[,] { { 2, 50 } }, BasFunction.Mat2Array(green));
            Assert.Equal(new[,] { { 3, 60 } }, BasFunction.Mat2Array(red));
        }

        [Fact]
        public void SobelIsBrightOnlyOnTheEdge()
        {
            Mat image = new Mat(20, 20, MatType.CV_8UC1, Scalar.All(0));
            Cv2.Rectangle(image, new Point(10, 0), new Point(19, 19), Scalar.All(200), -1);
            CejuFunction.Sobel(image, out Mat sobel);
            // The x gradient 4 x 200 saturates to 255 on columns 9 and 10, the y gradient is 0:
            // their mean is 127.5, rounded to 128.
            Assert.Equal(128, sobel.Get<byte>(5, 9));
            Assert.Equal(128, sobel.Get<byte>(5, 10));
            Assert.Equal(40, Cv2.CountNonZero(sobel));
        }

        [Fact]
        public void FillAndDataArea2()
        {
            // A body outline: the base line at row 60 (columns 50-349), the top at row 20 and the
            // sides at columns 100 and 300.
            Mat image = new Mat(100, 400, MatType.CV_8UC1, Scalar.All(0));
            Cv2.Line(image, new Point(50, 60), new Point(349, 60), Scalar.All(255));
            Cv2.Rectangle(image, new Point(100, 20), new Point(300, 60), Scalar.All(255));
            CejuFunction.DataArea2(image.Clone(), out int[] dataArea);
            Assert.Equal(new[] { 100, 300 }, dataArea);
            CejuFunction.Fill(image, out Mat filled);
            Assert.Equal(40 * 400 + 201 + 2 * 39, Cv2.CountNonZero(filled));
            Assert.Equal(40 * 400, Cv2.CountNonZero(filled[60, 100, 0, 400]));

            // Sides only 100 apart: the right column falls back to 150 past the left one.
            image = new Mat(100, 400, MatType.CV_8UC1, Scalar.All(0));
            Cv2.Line(image, new Point(50, 60), new Point(349, 60), Scalar.All(255));
            Cv2.Rectangle(image, new Point(100, 20), new Point(200, 60), Scalar.All(255));
            CejuFunction.DataArea2(image, out dataArea);
            Assert.Equal(new[] { 100, 250 }, dataArea);
        }

        [Fact]
        public void CucaoduTakesTheLargestDeviationUnder50()
        {
            int[,] array = new int[10, 100];
            array[0, 60] = array[2, 30] = array[4, 45] = array[5, 90] = array[7, 20] = array[8, 50] = 1;
            // Rows 1-7: 30 and 45 deviate by 10 and 25 right of 20; 90 by 70, too far.
            CejuFunction.Cucaodu(array, 1, 8, 20, out int cucaodu, out int[] coordinate);
            Assert.Equal(25, cucaodu);
            Assert.Equal(new[] { 4, 45 }, coordinate);
        }

        [Fact]
        public void RemoveLightSicengBlanksTheLightSide()
        {
            // The red channel has one upright edge between columns 99 and 100.
            Mat red = new Mat(100, 200, MatType.CV_8UC1, Scalar.All(0));
            Cv2.Rectangle(red, new Point(100, 0), new Point(199, 99), Scalar.All(200), -1);
            CejuFunction.RemoveLightSiceng(new Mat(100, 200, MatType.CV_8UC1, Scalar.All(255)), red, out Mat result, "left");
            Assert.Equal(100 * 100, Cv2.CountNonZero(result));
            Assert.Equal(100 * 100, Cv2.CountNonZero(result[0, 100, 0, 100]));
            CejuFunction.RemoveLightSiceng(new Mat(100, 200, MatType.CV_8UC1, Scalar.All(255)), red, out result, "right");
            Assert.Equal(101 * 100, Cv2.CountNonZero(result[0, 100, 99, 200]));
            Assert.Equal(101 * 100, Cv2.CountNonZero(result));
            CejuFunction.RemoveLightSiceng(new Mat(100, 200, MatType.CV_8UC1, Scalar.All(255)), red, out result, "up");
            Assert.Equal(200 * 100, Cv2.CountNonZero(result));
        }

        [Fact]
        public void ExtractBoundaryPointsFindsWhereWhiteStartsAndEnds()
        {
            int[,] array = new int[20, 10];
            for (int i = 2; i <= 4; i++) array[i, 3] = 1;
            for (int i = 9; i <= 12; i++) array[i, 3] = 1;
            for (int j = 4; j <= 6; j++) array[10, j] = 1;
            CejuFunction.ExtractBoundaryPoints(array, 3, out int[] rows);
            Assert.Equal(new[] { 2, 5, 9, 13 }, rows);
            CejuFunction.ExtractBoundaryPoints2(array, 10, out int[] columns);
            Assert.Equal(new[] { 3, 7 }, columns);
        }

        [Fact]
        public void BRIVANORDataAreaTakesThePartRightOfAnEmptyCentre()
        {
            // Above row 100 a blob is left out; the first band is rows 150-199, and a second one
            // lies lower.
            Mat image = new Mat(400, 400, MatType.CV_8UC1, Scalar.All(0));
            Cv2.Rectangle(image, new Point(150, 20), new Point(250, 40), Scalar.All(255), -1);
            Cv2.Rectangle(image, new Point(50, 150), new Point(150, 199), Scalar.All(255), -1);
            Cv2.Rectangle(image, new Point(250, 150), new Point(349, 199), Scalar.All(255), -1);
            Cv2.Rectangle(image, new Point(0, 300), new Point(399, 350), Scalar.All(255), -1);
            CejuFunction.BRIVANORDataArea(image, out int[] dataArea);
            Assert.Equal(new[] { 150, 200, 250, 350 }, dataArea);
        }

        [Fact]
        public void LinesAndLabelsAreDrawnInTheirColours()
        {
            Scalar red = new Scalar(0, 0, 255), green = new Scalar(0, 255, 0), blue = new Scalar(255, 0, 0);
            Mat image = new Mat(40, 300, MatType.CV_8UC3, Scalar.All(0));
            CejuFunction.LineShow(image, 20, 10, 280, 10);
            // A 2 pixel thick line stays within a pixel of its ends and a row of its own.
            Assert.True(new Rect(18, 8, 265, 5).Contains(Drawn(image, red)));
            foreach ((string word, Scalar colour) in new[] { ("red", red), ("green", green), ("blue", blue) })
            {
                image.SetTo(Scalar.All(0));
                CejuFunction.LineShow(image, 20, 10, 280, 10, word);
                Assert.True(new Rect(18, 8, 265, 5).Contains(Drawn(image, colour)));
            }
            image.SetTo(Scalar.All(255));
            CejuFunction.LineShow(image, 20, 10, 280, 10, "purple");
            Assert.Equal(new Vec3b(0, 0, 0), image.At<Vec3b>(10, 150));

            // 100 pixels is 26.89 um, written at the middle of the line; the line and its ends stay
            // in columns 43-57.
            image = new Mat(140, 300, MatType.CV_8UC3, Scalar.All(0));
            CejuFunction.LabelVertical(image, 50, 20, 50, 120, 100);
            Mat text = new Mat(image.Size(), MatType.CV_8UC1, Scalar.All(0));
            Cv2.PutText(text, "26.89um", new Point(50, 70), HersheyFonts.HersheyComplex, 0.8, Scalar.All(255), 2);
            Mat drawn = image.InRange(blue, blue);
            Assert.Equal(0, Cv2.CountNonZero(text & ~drawn));
            Assert.True(new Rect(43, 18, 15, 105).Contains(Cv2.BoundingRect(drawn & ~text)));
            Drawn(image, blue);

            image.SetTo(Scalar.All(0));
            CejuFunction.LableHorizontal(image, 20, 60, 220, 60, 200);
            text.SetTo(Scalar.All(0));
            Cv2.PutText(text, "53.78um", new Point(120, 60), HersheyFonts.HersheyComplex, 0.8, Scalar.All(255), 2);
            drawn = image.InRange(blue, blue);
            Assert.Equal(0, Cv2.CountNonZero(text & ~drawn));
            Assert.True(new Rect(18, 53, 205, 15).Contains(Cv2.BoundingRect(drawn & ~text)));
            Drawn(image, blue);
        }
    }
}
