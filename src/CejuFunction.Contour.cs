/*
 * Static image-analysis helpers for contour images of a roller, working either on OpenCvSharp Mats
 * or on int grids made by BasFunction.Mat2Array followed by ConversionRange. Most locators follow
 * one pattern: total the white pixels per row or per column, take the maximum, and then scan from
 * one side for the first index near that maximum, or for the first change between empty and
 * non-empty. The ExtractLines and ExtractVerticalLines families average the first hit in each
 * column or row. Their overloads that take an earlier average slide a narrow band beside that
 * average until at least five hits are counted. Later stages consume boundaries from earlier ones:
 * GetDataArea needs GetMiddleArea's result, and GetAperture needs both. The drawing helpers mark
 * lines, ticks and values directly on the image they are given.
 */
using OpenCvSharp;
using System;

namespace myBasicFunction
{
    /// <summary>
    /// 滚子表面轮廓中的函数
    /// </summary>
    public partial class CejuFunction
    {
        /// <summary>
        /// 局部平均阈值
        /// </summary>
        /// <param name="image">图像</param>
        /// <param name="threshold">平均阈值</param>
        public static void AverageThreshold(Mat image, out double threshold)
        {
            // Adds every pixel read as a byte, so the image must be 8-bit single channel. The
            // divisor is whatever BasFunction.Count reports for the image, not Rows times Cols. A
            // count of 0 makes the double division give infinity or NaN rather than throw.
            int num = 0;
            BasFunction.Count(image, out num);
            double sum = 0;
            for (int i = 0; i < image.Rows; i++)
                for (int j = 0; j < image.Cols; j++)
                {
                    sum += image.Get<byte>(i, j);
                }
            threshold = sum / num;
        }

        /// <summary>
        /// 去除左边 1000 个像素的杂质，获得中间数据区域
        /// </summary>
        /// <param name="image">轮廓图像</param>
        /// <returns>中间数据区域边界</returns>
        public static int[] GetMiddleArea(Mat image)
        {
            int cols = image.Cols;
            int[,] array = BasFunction.Mat2Array(image);
            array = BasFunction.ConversionRange(array);

            int[] value = new int[2];//返回的存储值

            // Works on column totals of the converted array. Any column whose total is within 10
            // of the busiest column belongs to the middle region, which runs from the first such
            // column on the left to the last one on the right. Example: a max of 800 accepts
            // totals above 790.
            int[] arrayCol = BasFunction.Sum(array, 1);
            int max = BasFunction.Max(arrayCol);//统计矩阵每列白色数量及最大值
            //求取竖直方向（中间数据区）的左右端点
            for (int i = 0; i < cols; i++)
            {
                // The test is strictly greater, so a total of exactly max - 10 is rejected. The
                // busiest column itself always passes, so each of the two scans stops at or before
                // it.
                if (arrayCol[i] > max - 10)
                {
                    value[0] = i;
                    break;
                }
            }

            for (int i = cols - 1; i >= 0; i--)
            {
                if (arrayCol[i] > max - 10)
                {
                    value[1] = i;
                    break;
                }
            }

            return value;
        }

        /// <summary>
        /// 提取数据区域边界
        /// </summary>
        /// <param name="image">未切割的图像</param>
        /// <param name="middleArea">中间数据区域</param>
        /// <returns>数据区域边界</returns>
        public static int[] GetDataArea(Mat image, int[] middleArea)
        {
            int rows = image.Rows;
            int cols = image.Cols;
            int lowerBound = 0;//存储值
            int[,] array = BasFunction.Mat2Array(image);
            array = BasFunction.ConversionRange(array);
            //拉伸中心线
            int[] arrayRow = BasFunction.Sum(array, 2);

            // lowerBound becomes the first row, counting from row 1, whose white total exceeds
            // half the busiest row; row 0 is never tested. Example: a max of 1600 needs more than
            // 800 (int division). If no row passes, lowerBound stays 0.
            int max = BasFunction.Max(arrayRow);//统计矩阵每行白色数量及最大值
            //求取水平方向左端点
            for (int i = 1; i < rows; i++)
            {
                if (arrayRow[i] > max / 2)
                {
                    lowerBound = i;
                    break;
                }
            }




            //拉伸部分轮廓线
            int[,] array2 = array;
            // array2 is the same grid object as array, so these writes also change array. Every
            // cell from row lowerBound down, in columns 1 onward, is forced to 1 before the column
            // totals are taken; column 0 is left as it was.
            for (int i = lowerBound; i < rows; i++)
                for (int j = 1; j < cols; j++)
                    array2[i, j] = 1;

            //统计每列白色数量
            int[] arrayCol = BasFunction.Sum(array2, 1);

            //在上下边界内寻找最大值
            int[] left = BasFunction.Intercept(arrayCol, middleArea[0] - 500, middleArea[0]);
            int[] right = BasFunction.Intercept(arrayCol, middleArea[1], middleArea[1] + 500);
            // leftValue and rightValue are the largest column totals in the 500-column windows
            // just left of middleArea[0] and just right of middleArea[1]. Example: middleArea[0]
            // of 1200 puts the left window at columns 700 to 1199. middleArea[0] must be at least
            // 500, and middleArea[1] + 500 must still be a column, or the scans below index
            // outside arrayCol.
            int leftValue = BasFunction.Max(left);
            int rightValue = BasFunction.Max(right);
            // value holds four columns: [0] and [1] bracket the peak in the left window, and [2]
            // and [3] bracket the peak in the right window. An entry stays 0 if its scan finds
            // nothing.
            int[] value = new int[4];
            //右端点
            for (int i = middleArea[0] - 500; i < middleArea[0]; i++)
            {
                // The outer ends [0] and [3] use a tolerance of 10 below their window's peak, and
                // the inner ends [1] and [2] use a tighter 5. The outer scans therefore tend to
                // stop further away from the peak.
                if (arrayCol[i] > leftValue - 10)
                {
                    value[0] = i;
                    break;
                }
            }

            // This scan starts at column middleArea[0] itself, so the inner left end can equal
            // middleArea[0] when that column passes.
            for (int i = middleArea[0]; i > middleArea[0] - 500; i--)
            {
                if (arrayCol[i] > leftValue - 5)
                {
                    value[1] = i;
                    break;
                }
            }

            //左端点
            for (int i = middleArea[1]; i < middleArea[1] + 500; i++)
            {
                if (arrayCol[i] > rightValue - 5)
                {
                    value[2] = i;
                    break;
                }
            }

            // Starts at middleArea[1] + 500, one column past the last one checked by the loop
            // above, so that column must also exist in arrayCol.
            for (int i = middleArea[1] + 500; i > middleArea[1]; i--)
            {
                if (arrayCol[i] > rightValue - 10)
                {
                    value[3] = i;
                    break;
                }
            }
            return value;
        }

        /// <summary>
        /// 数据区域分离
        /// </summary>
        /// <param name="array">数组</param>
        /// <param name="line">线数组</param>
        /// <param name="averageCoordinate">平均坐标值</param>
        /// <param name="leftBorder">左边界</param>
        /// <param name="rightBorder">右边界</param>
        public static void ExtractLines(int[,] array, out int[,] line, out double averageCoordinate, int leftBorder, int rightBorder)
        {
            int rows = array.GetLength(0);
            int cols = array.GetLength(1);
            line = new int[rows, cols];
            int[] row = new int[cols];
            averageCoordinate = 0;

            // For each column in [leftBorder, rightBorder), the scan takes the topmost row whose
            // value is exactly 1, marks it in line and stores the row number in row[column].
            // Columns with no hit, and columns outside the borders, keep 0. A hit in row 0 also
            // stores 0.
            int add = 0;
            int lineNum = 0;

            //获得每个局部区域的局部边界值
            for (int i = leftBorder; i < rightBorder; i++)
                for (int j = 0; j < rows; j++)
                    if (array[j, i] == 1)
                    {
                        line[j, i] = 1;
                        row[i] = j;
                        break;
                    }

            // The average is add divided by lineNum, split into a whole part and a remainder part;
            // for non-negative add it equals the plain quotient. Example: add 1003 and lineNum 10
            // give 100 + 3/10 = 100.3.
            BasFunction.Sum(row, out add);
            BasFunction.Count(row, out lineNum);
            // The whole part is an int division, so lineNum of zero still throws DivideByZeroException.
            averageCoordinate = add / lineNum + (double)(add % lineNum) / lineNum;
        }

        /// <summary>
        /// 数据区域分离
        /// </summary>
        /// <param name="array">数组</param>
        /// <param name="averageCoordinate">平均坐标值</param>
        /// <param name="leftBorder">左边界</param>
        /// <param name="rightBorder">右边界</param>
        public static void ExtractLines(int[,] array, out double averageCoordinate, int leftBorder, int rightBorder)
        {
            int rows = array.GetLength(0);
            int cols = array.GetLength(1);
            // Same column scan as the overload above, but any positive value counts as a hit, not
            // only 1, and no line grid is produced. The averaging is the same, so if Count reports
            // 0 the int division throws DivideByZeroException.
            int[] row = new int[cols];
            averageCoordinate = 0;

            int add = 0;
            int lineNum = 0;

            //选择在以上判定边界上下左右定位的局部边界						
            for (int i = leftBorder; i < rightBorder; i++)
                for (int j = 0; j < rows; j++)
                    if (array[j, i] > 0)
                    {
                        row[i] = j;
                        break;
                    }

            BasFunction.Sum(row, out add);
            BasFunction.Count(row, out lineNum);
            averageCoordinate = add / lineNum + (double)(add % lineNum) / lineNum;
        }

        /// <summary>
        /// 再次数据区域分离
        /// </summary>
        /// <param name="array">数组</param>
        /// <param name="line">线数组</param>
        /// <param name="averageCoordinateNew">新平均坐标值</param>
        /// <param name="leftBorder">左边界</param>
        /// <param name="rightBorder">右边界</param>
        public static void ExtractLines(int[,] array, out int[,] line, out double averageCoordinateNew, int leftBorder, int rightBorder, double averageCoordinate)     //由于局部边界有下凹状，故特修正、重找
        {
            int rows = array.GetLength(0);
            int cols = array.GetLength(1);
            line = new int[rows, cols];
            int[] row = new int[cols];
            // The band starts 15 to 45 rows below averageCoordinate, truncated to int. It is moved
            // 5 rows further down before the first scan, so the first rows examined are
            // averageCoordinate + 20 through + 49. Example: 100.7 gives rows 120 to 149 first,
            // then 125 to 154, and so on.
            int upperBoundNew = (int)averageCoordinate + 15;
            int lowerBoundNew = (int)averageCoordinate + 45;
            // row starts all zero and keeps its hits across passes. A later pass overwrites a
            // column's entry only when that column has a hit in the new, lower band.
            for (int j = 0; j < cols; j++)
            {
                row[j] = 0;
            }
            int lineNum = 0;
            BasFunction.Count(row, out lineNum);
            // The band keeps moving down until BasFunction.Count reports at least five for row. If
            // that never happens, the band runs past the last row and the indexer throws
            // IndexOutOfRangeException.
            while (lineNum < 5)//重定位上下边界
            {
                upperBoundNew += 5;
                lowerBoundNew += 5;

                //区域内重定位局部边界
                for (int i = leftBorder; i < rightBorder; i++)
                    for (int j = upperBoundNew; j < lowerBoundNew; j++)
                        if (array[j, i] > 0)
                        {
                            // line keeps the hit from every pass, so one column can end up with
                            // more than one mark.
                            line[j, i] = 1;
                            row[i] = j;
                            break;
                        }

                BasFunction.Count(row, out lineNum);
            }

            int add = 0;
            BasFunction.Sum(row, out add);
            // The loop only exits once lineNum is at least 5, so this double division always has a
            // nonzero divisor.
            averageCoordinateNew = (double)add / lineNum;
        }

        /// <summary>
        /// 再次数据区域分离
        /// </summary>
        /// <param name="array">数组</param>
        /// <param name="averageCoordinateNew">剔除特殊点后的新平均坐标值</param>
        /// <param name="leftBorder">左边界</param>
        /// <param name="rightBorder">右边界</param>
        public static void ExtractLines(int[,] array, out double averageCoordinateNew, int leftBorder, int rightBorder, double averageCoordinate)     //由于局部边界有下凹状，故特修正、重找,可用于粗糙度区域定位
        {
            int cols = array.GetLength(1);
            int[] row = new int[cols];
            // Same sliding search as the overload above, without the line grid: rows
            // averageCoordinate + 20 to + 49 first, then 5 rows lower on each pass until five hits
            // are counted.
            int upperBoundNew = (int)averageCoordinate + 15;
            int lowerBoundNew = (int)averageCoordinate + 45;
            for (int j = 0; j < cols; j++)
            {
                row[j] = 0;
            }
            int lineNum = 0;
            BasFunction.Count(row, out lineNum);
            while (lineNum < 5)//重定位上下边界
            {
                upperBoundNew += 5;
                lowerBoundNew += 5;

                //区域内重定位局部边界
                for (int i = leftBorder; i < rightBorder; i++)
                    for (int j = upperBoundNew; j < lowerBoundNew; j++)
                        if (array[j, i] > 0)
                        {
                            // Within the band, the topmost positive row wins for each column.
                            row[i] = j;
                            break;
                        }

                BasFunction.Count(row, out lineNum);
            }

            int add = 0;
            BasFunction.Sum(row, out add);
            averageCoordinateNew = (double)add / lineNum;
        }

        /// <summary>
        /// 再次数据区域分离
        /// </summary>
        /// <param name="array">数组</param>
        /// <param name="averageCoordinateNew">剔除特殊点后的新平均坐标值</param>
        /// <param name="leftBorder">左边界</param>
        /// <param name="rightBorder">右边界</param>
        public static void ExtractLines2(int[,] array, out double averageCoordinateNew, int leftBorder, int rightBorder, double averageCoordinate)     //粗糙度用边界函数
        {
            int cols = array.GetLength(1);
            int[] row = new int[cols];
            // Mirror of the downward search. The band lies above averageCoordinate, moves up 5
            // rows before each scan, and each column is scanned bottom-up from lowerBoundNew to
            // just above upperBoundNew. Example: averageCoordinate 200 first checks rows 185 down
            // to 151, then rows 180 down to 146.
            int upperBoundNew = (int)averageCoordinate - 45;
            int lowerBoundNew = (int)averageCoordinate - 10;
            for (int j = 0; j < cols; j++)
            {
                row[j] = 0;
            }
            int lineNum = 0;
            BasFunction.Count(row, out lineNum);
            // If five hits never appear, the band climbs past row 0 and indexing with a negative
            // row throws IndexOutOfRangeException.
            while (lineNum < 5)//重定位上下边界
            {
                upperBoundNew -= 5;
                lowerBoundNew -= 5;

                //区域内重定位局部边界
                for (int i = leftBorder; i < rightBorder; i++)
                    for (int j = lowerBoundNew; j > upperBoundNew; j--)
                        if (array[j, i] > 0)
                        {
                            // Scanning upward makes each hit the positive pixel closest to
                            // averageCoordinate within the band.
                            row[i] = j;
                            break;
                        }

                BasFunction.Count(row, out lineNum);
            }

            int add = 0;
            BasFunction.Sum(row, out add);
            averageCoordinateNew = (double)add / lineNum;
        }

        /// <summary>
        /// 再次数据区域分离
        /// </summary>
        /// <param name="array">数组</param>
        /// <param name="averageCoordinateNew">剔除特殊点后的新平均坐标值</param>
        /// <param name="leftBorder">左边界</param>
        /// <param name="rightBorder">右边界</param>
        public static void ExtractLinesNew(int[,] array, out double averageCoordinateNew, int leftBorder, int rightBorder, double averageCoordinate)     //粗糙度用边界函数
        {
            int cols = array.GetLength(1);
            int[] row = new int[cols];
            // Uses the same band as the downward ExtractLines overloads, rows averageCoordinate +
            // 20 to + 49 on the first pass. It records the topmost zero pixel in each column
            // instead of a positive one, so it finds where a dark stretch begins.
            int upperBoundNew = (int)averageCoordinate + 15;
            int lowerBoundNew = (int)averageCoordinate + 45;
            for (int j = 0; j < cols; j++)
            {
                row[j] = 0;
            }
            int lineNum = 0;
            BasFunction.Count(row, out lineNum);
            while (lineNum < 5)//重定位上下边界
            {
                upperBoundNew += 5;
                lowerBoundNew += 5;

                //区域内重定位局部边界
                for (int i = leftBorder; i < rightBorder; i++)
                    for (int j = upperBoundNew; j < lowerBoundNew; j++)
                        if (array[j, i] == 0)
                        {
                            // A column that already has a row from an earlier pass takes the new
                            // band's row whenever the new band also contains a zero there.
                            row[i] = j;
                            break;
                        }

                BasFunction.Count(row, out lineNum);
            }

            int add = 0;
            BasFunction.Sum(row, out add);
            averageCoordinateNew = (double)add / lineNum;
        }

        /// <summary>
        /// 识别孔径区域
        /// </summary>
        /// <param name="array">数组</param>
        /// <param name="aperture">孔径区域边界</param>
        /// <param name="ordinate1">左侧边界纵坐标值</param>
        /// <param name="ordinate2">右侧边界纵坐标值</param>
        /// <param name="middleArea">中间数据区域</param>
        /// <param name="dataArea">数据区域</param>
        public static void GetAperture(int[,] array, out int[] aperture, int ordinate1, int ordinate2, int[] middleArea, int[] dataArea)
        {
            aperture = new int[2];

            int rows = array.GetLength(0);
            int cols = array.GetLength(1);
            // middle is the integer midpoint of the middle region, and both outward scans start
            // there. Example: {1000, 3001} gives 2000.
            int middle = (middleArea[0] + middleArea[1]) / 2;

            int[,] array1 = new int[rows, cols];
            int[,] array2 = new int[rows, cols];

            // The bands passed to InterceptArray are rows ordinate1 - 10 to ordinate1 + 10 over
            // columns dataArea[0] to middleArea[0] + 5, and rows ordinate2 - 10 to ordinate2 + 10
            // over columns middleArea[1] - 5 to dataArea[3]. Each band reaches 5 columns into the
            // middle region.
            array1 = BasFunction.InterceptArray(array, array1, ordinate1 - 10, ordinate1 + 10, dataArea[0], middleArea[0] + 5, 1);
            array2 = BasFunction.InterceptArray(array, array2, ordinate2 - 10, ordinate2 + 10, middleArea[1] - 5, dataArea[3], 1);

            // These column totals are indexed below with full-image column numbers, from middle
            // out to dataArea[0] and dataArea[3], so they must span at least that many columns.
            int[] arrayCol1 = BasFunction.Sum(array1, 1);
            int[] arrayCol2 = BasFunction.Sum(array2, 1);

            //求取水平方向左端点（孔径左边界）
            for (int i = middle; i > dataArea[0]; i--)
            {
                // The left edge is the first column with content met while moving left from
                // middle, stopping before dataArea[0]. The right edge is the first such column met
                // while moving right, stopping before dataArea[3]. An edge stays 0 when its scan
                // finds nothing.
                if (arrayCol1[i] > 0)
                {
                    aperture[0] = i;
                    break;
                }
            }

            for (int i = middle; i < dataArea[3]; i++)
            {
                if (arrayCol2[i] > 0)
                {
                    aperture[1] = i;
                    break;
                }
            }
        }

        /// <summary>
        /// 求孔通测值
        /// </summary>
        /// <param name="line">匹配后的纵坐标值</param>
        /// <param name="apertureBegin">孔径左边界</param>
        /// <param name="apertureEnd">孔径右边界</param>
        /// <param name="kongtong">孔通测值</param>
        public static void GetKongtong(int[,] line, int[] apertureBegin, int[] apertureEnd, out double[] kongtong, out int[] pointLeft, out int[] pointRight)      //直接读出值	
        {
            int rows = line.GetLength(0);
            int cols = line.GetLength(1);

            int[,] array = new int[rows, cols];
            // Only columns from apertureBegin[1] to apertureEnd[1] are kept for matching. Index 1
            // of each aperture array therefore acts as a column bound here and is compared with
            // point[i, 1] below.
            array = BasFunction.InterceptArray(line, array, 0, rows, apertureBegin[1], apertureEnd[1]);//区域截取

            //统计点数量
            int num = 0;
            // num comes from BasFunction.Count on the cropped grid and is used as the number of
            // rows to read from point, so the two results must agree.
            BasFunction.Count(array, out num);
            int[,] point;
            BasFunction.Find(array, out point);

            //匹配距离最近点坐标
            double kongtong1 = 1000;
            double kongtong2 = 1000;

            double dist1 = 0;
            double dist2 = 0;
            pointLeft = new int[2];
            pointRight = new int[2];

            for (int i = 0; i < num; i++)
            {
                // Euclidean distance over both coordinates. Example: offsets of 3 and 4 give 5.
                dist1 = Math.Sqrt(Math.Pow(point[i, 0] - apertureBegin[0], 2) + Math.Pow(point[i, 1] - apertureBegin[1], 2));//欧式距离
                dist2 = Math.Sqrt(Math.Pow(point[i, 0] - apertureEnd[0], 2) + Math.Pow(point[i, 1] - apertureEnd[1], 2));

                // The strict comparison keeps the first of several equally near points.
                if (kongtong1 > dist1)
                {
                    kongtong1 = dist1;
                    pointLeft[0] = point[i, 0];
                    pointLeft[1] = point[i, 1];
                }
                if (kongtong2 > dist2)
                {
                    kongtong2 = dist2;
                    pointRight[0] = point[i, 0];
                    pointRight[1] = point[i, 1];
                }
            }

            // The result is {distance to apertureBegin, distance to apertureEnd}, paired with
            // pointLeft and pointRight.
            kongtong = new double[] { kongtong1, kongtong2 };
        }

        /// <summary>
        /// 大小头求取
        /// </summary>
        /// <param name="line">匹配后的纵坐标值</param>
        /// <param name="apertureBegin">孔径左边界</param>
        /// <param name="apertureEnd">孔径右边界</param>
        /// <param name="curveVertex">滚子轮廓母线上凸或凹的最高点纵坐标值</param>
        /// <param name="middleApertureY">左右孔径的中点Y轴坐标</param>
        public static void CurveVertex(int[,] line, int[] apertureBegin, int[] apertureEnd, out int[] curveVertex, out double middleApertureY)
        {
            curveVertex = new int[2];

            int rows = line.GetLength(0);
            int cols = line.GetLength(1);
            // The column midpoint uses int division before it is widened to double. Example:
            // columns 100 and 105 give 102, not 102.5.
            double middle = ((apertureBegin[1] + apertureEnd[1]) / 2);

            int[] leftRight = new int[2];

            // leftRight receives the topmost positive row in column apertureBegin[1] and in column
            // apertureEnd[1]. A column with no hit leaves 0.
            for (int i = 0; i < rows; i++)
            {
                if (line[i, apertureBegin[1]] > 0)
                {
                    leftRight[0] = i;
                    break;
                }
            }

            for (int i = 0; i < rows; i++)
            {
                if (line[i, apertureEnd[1]] > 0)
                {
                    leftRight[1] = i;
                    break;
                }
            }

            // Also an int average before widening. Example: rows 101 and 104 give 102.
            middleApertureY = ((leftRight[0] + leftRight[1]) / 2);

            int[,] diameter = new int[rows, cols];
            diameter = BasFunction.InterceptArray(line, diameter, 0, rows, apertureBegin[1], apertureEnd[1]);

            //统计点数量
            int num = 0;
            BasFunction.Count(diameter, out num);
            int[,] point;
            BasFunction.Find(diameter, out point);

            // Tracks the point with the largest point[i, 0] above middleApertureY and the point
            // with the smallest point[i, 0] below it. Both offsets start at 0, so only strictly
            // positive offsets are recorded, and a side with none keeps {0, 0}.
            double coarsenessTopValue = 0;
            double coarsenessBottomValue = 0;

            int[] coarsenessTop = new int[2];
            int[] coarsenessBottom = new int[2];

            double offsetTop = 0;
            double offsetBottom = 0;

            for (int i = 0; i < num; i++)
            {
                offsetTop = point[i, 0] - middleApertureY;
                offsetBottom = middleApertureY - point[i, 0];

                if (offsetTop > coarsenessTopValue)
                {
                    coarsenessTopValue = offsetTop;

                    coarsenessTop[0] = point[i, 0];
                    coarsenessTop[1] = point[i, 1];
                }
                if (offsetBottom > coarsenessBottomValue)
                {
                    coarsenessBottomValue = offsetBottom;

                    coarsenessBottom[0] = point[i, 0];
                    coarsenessBottom[1] = point[i, 1];
                }
            }

            // Of the two extremes, the one whose column lies nearer the column midpoint wins. On
            // equal distances coarsenessBottom is chosen. curveVertex then refers to that same
            // array.
            double coarsenessTopDist = Math.Abs(coarsenessTop[1] - middle);//直径可能取的最高点与两孔径中点距离
            double coarsenessBottomDist = Math.Abs(coarsenessBottom[1] - middle);

            if (coarsenessTopDist < coarsenessBottomDist)
                curveVertex = coarsenessTop;
            else
                curveVertex = coarsenessBottom;
        }

        /// <summary>
        /// 裂纹定位
        /// </summary>
        /// <param name="image">输入图像</param>
        /// <param name="upperBound">数据区域上边界</param>
        /// <param name="lowerBound">数据区域下边界</param>
        /// <param name="leftBoundary">数据区域左边界</param>
        /// <param name="rightBoundary">数据区域右边界</param>
        /// <param name="meanOrdinate">裂纹边界线纵坐标均值</param>
        public static void InsideLine(Mat image, int upperBound, int lowerBound, int leftBoundary, int rightBoundary, out double meanOrdinate)
        {
            // The region covers rows upperBound to lowerBound - 1 and columns leftBoundary to
            // rightBoundary - 1. image is read as bytes, so it must be 8-bit single channel.
            int rows = lowerBound - upperBound;
            int cols = rightBoundary - leftBoundary;
            Mat subtract = new Mat(rows, cols, image.Type());//值反转
            Mat blur = new Mat(rows, cols, MatType.CV_8UC1);//滤波

            // Copies the region inverted (255 - value), so dark features become bright before
            // filtering and thresholding.
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                {
                    int pixelValue1 = image.Get<byte>(i + upperBound, j + leftBoundary);
                    subtract.Set<byte>(i, j, (byte)(255 - pixelValue1));
                }

            // 3x3 sharpening kernel whose weights sum to 1, so flat areas keep their value and
            // edges are boosted. Filter2D with depth -1 keeps the source depth, and
            // ConvertScaleAbs then yields 8-bit magnitudes.
            InputArray kernel = InputArray.Create(new int[,] {{0, -1, 0},  
															  {-1, 5, -1},  
															  {0, -1, 0}});


            Cv2.Filter2D(subtract, blur, -1, kernel, null, 0, BorderTypes.Default);
            Cv2.ConvertScaleAbs(blur, blur);

            //纹理显著化
            double kernelWidth = (rightBoundary - leftBoundary) * 0.3;
            Mat erode = new Mat();
            // Otsu picks the threshold from the histogram itself, so the 0 passed here is ignored.
            Mat binary = blur.Threshold(0, 255, ThresholdTypes.Otsu);//二值化
            Mat element = Cv2.GetStructuringElement(MorphShapes.Rect, new OpenCvSharp.Size(3, 3));
            Mat MorphologyResult = new Mat();
            // Opening with a 3x3 rectangle removes bright specks smaller than the kernel.
            Cv2.MorphologyEx(binary, MorphologyResult, MorphTypes.Open, element);
            // The erosion kernel is 1 row tall and a quarter of 30% of the region width, cast to
            // int before the division. Example: a width of 800 gives 240 and then 60 columns, so
            // only horizontal bright runs at least that long survive.
            Mat kernelErode = Cv2.GetStructuringElement(MorphShapes.Rect, new OpenCvSharp.Size((int)kernelWidth / 4, 1));
            Cv2.Erode(MorphologyResult, erode, kernelErode);

            //取边缘
            Mat horizontalData = new Mat();
            Mat horizontalDataConvert = new Mat();
            // Sobel with dx 0 and dy 1 responds to changes down the rows, that is, the top and
            // bottom edges of the surviving horizontal runs. CV_16S keeps negative slopes until
            // ConvertScaleAbs folds them into 8-bit magnitudes.
            Cv2.Sobel(erode, horizontalData, MatType.CV_16S, 0, 1, 3, 1, 0, BorderTypes.Default);
            Cv2.ConvertScaleAbs(horizontalData, horizontalDataConvert);
            int[,] array = BasFunction.Mat2Array(horizontalDataConvert);
            array = BasFunction.ConversionRange(array);
            int[,] find;
            meanOrdinate = 0;

            // find[i, 0] is treated as a row within the region, since upperBound is added back to
            // the mean. With no edge point, n is 0 and the double division gives NaN.
            BasFunction.Find(array, out find);
            int n = find.GetLength(0);

            double offset = 0;
            for (int i = 0; i < n; i++)
            {
                offset = offset + find[i, 0];
            }
            meanOrdinate = offset / n + upperBound;
        }

        /// <summary>
        /// 裂纹定位2
        /// </summary>
        /// <param name="image">输入图像</param>
        /// <param name="upperBound">数据区域上边界</param>
        /// <param name="lowerBound">数据区域下边界</param>
        /// <param name="leftBoundary">数据区域左边界</param>
        /// <param name="rightBoundary">数据区域右边界</param>
        /// <param name="meanOrdinate">裂纹边界线纵坐标均值</param>
        public static void InsideLine2(Mat image, int upperBound, int lowerBound, int leftBoundary, int rightBoundary, out double meanOrdinate)
        {
            // Same inversion, sharpening, Otsu threshold and opening as InsideLine, but without
            // the horizontal erosion and the Sobel step.
            int rows = lowerBound - upperBound;
            int cols = rightBoundary - leftBoundary;
            Mat subtract = new Mat(rows, cols, image.Type());//值反转
            Mat blur = new Mat(rows, cols, MatType.CV_8UC1);//滤波

            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                {
                    int pixelValue1 = image.Get<byte>(i + upperBound, j + leftBoundary);
                    subtract.Set<byte>(i, j, (byte)(255 - pixelValue1));
                }

            InputArray kernel = InputArray.Create(new int[,] {{0, -1, 0},  
															  {-1, 5, -1},  
															  {0, -1, 0}});


            Cv2.Filter2D(subtract, blur, -1, kernel, null, 0, BorderTypes.Default);
            Cv2.ConvertScaleAbs(blur, blur);

            //纹理显著化
            Mat binary = blur.Threshold(0, 255, ThresholdTypes.Otsu);//二值化
            Mat element = Cv2.GetStructuringElement(MorphShapes.Rect, new OpenCvSharp.Size(3, 3));
            Mat MorphologyResult = new Mat();
            Cv2.MorphologyEx(binary, MorphologyResult, MorphTypes.Open, element);

            int[,] array = BasFunction.Mat2Array(MorphologyResult);
            array = BasFunction.ConversionRange(array);
            meanOrdinate = 0;

            int temp = 0;
            int max = 0;
            // Only the middle half of the region is searched: rows rows/4 up to (rows/4)*3,
            // exclusive. Example: 200 rows checks rows 50 to 149. The row with the largest white
            // total wins, the first one on ties; with no white at all, the result is just
            // upperBound.
            for (int i = rows / 4; i < (rows / 4) * 3; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    temp += array[i, j];
                }
                if (max < temp)
                {
                    max = temp;
                    meanOrdinate = i;
                }
                temp = 0;
            }
            meanOrdinate = meanOrdinate + upperBound;
        }

        /// <summary>
        /// 平均亮度值
        /// </summary>
        /// <param name="array">数组信息</param>
        public static double AverageBrightness(double[,] array)
        {
            // Divides the BasFunction.Sum total by the BasFunction.Count result in double
            // arithmetic, so a count of 0 yields infinity or NaN instead of throwing.
            int num = 0;
            BasFunction.Count(array, out num);
            double sum = 0;
            BasFunction.Sum(array, out sum);
            double value = sum / num;
            return value;
        }

        /// <summary>
        /// 坐标点连线并显示
        /// </summary>
        /// <param name="image">图像</param>
        /// <param name="x1">点1横坐标值</param>
        /// <param name="y1">点1纵坐标值</param>
        /// <param name="x2">点2横坐标值</param>
        /// <param name="y2">点2纵坐标值</param>
        public static void LineShow(Mat image, int x1, int y1, int x2, int y2)
        {
            // OpenCV colors are in blue, green, red order, so Scalar(0, 0, 255) draws red. The
            // 2-pixel line is drawn into image in place.
            Point point1 = new Point();
            point1.X = x1; point1.Y = y1;
            Point point2 = new Point();
            point2.X = x2; point2.Y = y2;
            Scalar color = new Scalar(0, 0, 255); //点的颜色  
            Cv2.Line(image, point1, point2, color, 2);//连接两点
        }

        /// <summary>
        /// 坐标点连线并显示
        /// </summary>
        /// <param name="image">图像</param>
        /// <param name="x1">点1横坐标值</param>
        /// <param name="y1">点1纵坐标值</param>
        /// <param name="x2">点2横坐标值</param>
        /// <param name="y2">点2纵坐标值</param>
        /// <param name="colorChoose">色彩选择</param>
        public static void LineShow(Mat image, int x1, int y1, int x2, int y2, string colorChoose)
        {
            Point point1 = new Point();
            point1.X = x1; point1.Y = y1;
            Point point2 = new Point();
            point2.X = x2; point2.Y = y2;
            // An unrecognized colorChoose leaves the default Scalar of all zeros, which draws
            // black. The string match is case-sensitive.
            Scalar color = new Scalar();
            switch (colorChoose)
            {
                case "blue":
                    color = new Scalar(255, 0, 0);
                    break;
                case "green":
                    color = new Scalar(0, 255, 0);
                    break;
                case "red":
                    color = new Scalar(0, 0, 255);
                    break;
                default:
                    break;
            }
            Cv2.Line(image, point1, point2, color, 2);//连接两点
        }

        /// <summary>
        /// 图像上注明数据
        /// </summary>
        /// <param name="image">图像</param>
        /// <param name="data">需要显示的数据</param>
        /// <param name="x">数据横坐标</param>
        /// <param name="y">数据纵坐标</param>
        public static void TextShow(Mat image, double data, int x, int y)
        {
            // Rounds to two decimals and appends "um". Example: 12.3456 prints as 12.35um. OpenCV
            // treats the point as the bottom-left corner of the text, and (255, 0, 0) is blue in
            // BGR order.
            data = Math.Round(data, 2);
            Scalar color = new Scalar(255, 0, 0); //点的颜色   
            Point point = new Point();
            point.X = x;
            point.Y = y;
            Cv2.PutText(image, data.ToString() + "um", point, HersheyFonts.HersheyComplex, 0.8, color, 2);//字体相关参数
        }

        /// <summary>
        /// 显示彩色通道图像
        /// </summary>
        /// <param name="image">待显示图像</param>
        /// <param name="imageBlue">蓝色通道图像</param>
        /// <param name="imageGreen">绿色通道图像</param>
        /// <param name="imageRed">红色通道图像</param>
        public static void SeparateRGB(Mat image, out Mat imageBlue, out Mat imageGreen, out Mat imageRed)
        {
            // Reads each pixel as Vec3b, so image must be 8-bit with three channels. Channel 0
            // goes to imageBlue because OpenCV stores color as blue, green, red.
            int rows = image.Rows;
            int cols = image.Cols;
            imageBlue = new Mat(rows, cols, MatType.CV_8UC1);
            imageGreen = new Mat(rows, cols, MatType.CV_8UC1);
            imageRed = new Mat(rows, cols, MatType.CV_8UC1);

            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                {
                    int pixelValue1 = image.Get<Vec3b>(i, j)[0];
                    int pixelValue2 = image.Get<Vec3b>(i, j)[1];
                    int pixelValue3 = image.Get<Vec3b>(i, j)[2];

                    imageBlue.Set<byte>(i, j, (byte)pixelValue1);
                    imageGreen.Set<byte>(i, j, (byte)pixelValue2);
                    imageRed.Set<byte>(i, j, (byte)pixelValue3);
                }
        }

        /// <summary>
        /// 梯度锐化
        /// </summary>
        /// <param name="imageContour">轮廓图像</param>
        /// <param name="imageSobel">梯度锐化图像</param>
        public static void Sobel(Mat imageContour, out Mat imageSobel)
        {
            // First derivative down the rows (dx 0, dy 1), taken in 16-bit signed form so negative
            // slopes survive, then turned into 8-bit absolute values.
            Mat horizontalData = new Mat();
            Mat horizontalDataConvert = new Mat();
            Cv2.Sobel(imageContour, horizontalData, MatType.CV_16S, 0, 1, 3, 1, 0, BorderTypes.Default);
            Cv2.ConvertScaleAbs(horizontalData, horizontalDataConvert);

            Mat horizontalData2 = new Mat();
            Mat horizontalDataConvert2 = new Mat();
            // Same treatment for the derivative across the columns (dx 1, dy 0).
            Cv2.Sobel(imageContour, horizontalData2, MatType.CV_16S, 1, 0, 3, 1, 0, BorderTypes.Default);
            Cv2.ConvertScaleAbs(horizontalData2, horizontalDataConvert2);

            imageSobel = new Mat();
            // The two 8-bit magnitudes are averaged with equal weights of 0.5 rather than combined
            // as a Euclidean magnitude. Example: 100 and 60 give 80.
            Cv2.AddWeighted(horizontalDataConvert, 0.5, horizontalDataConvert2, 0.5, 0, imageSobel);
        }

        /// <summary>
        /// 标定点竖直方向距离长度
        /// </summary>
        /// <param name="image">图像</param>
        /// <param name="x1">点1横坐标</param>
        /// <param name="y1">点1纵坐标</param>
        /// <param name="x2">点2横坐标</param>
        /// <param name="y2">点2纵坐标</param>
        /// <param name="data">标记数据</param>
        public static void LabelVertical(Mat image, int x1, int y1, int x2, int y2, double data)
        {
            // data is multiplied by 0.2689 before it is shown. Example: 100 becomes 26.89. middle
            // is the int average of y1 and y2, so the text sits at x1, halfway along the marked
            // span.
            const double ratio = 0.2689;
            data = data * ratio;
            double middle = (y1 + y2) / 2;
            LineShow(image, x1, y1, x2, y2, "blue");//连接两点
            // Short horizontal ticks, 10 pixels wide, mark both ends, and both ticks are centered
            // on column x1.
            LineShow(image, x1 - 5, y1, x1 + 5, y1, "blue");//端点
            LineShow(image, x1 - 5, y2, x1 + 5, y2, "blue");//端点
            TextShow(image, data, x1, (int)middle);
        }

        /// <summary>
        /// 标定点水平方向距离长度
        /// </summary>
        /// <param name="image">图像</param>
        /// <param name="x1">点1横坐标</param>
        /// <param name="y1">点1纵坐标</param>
        /// <param name="x2">点2横坐标</param>
        /// <param name="y2">点2纵坐标</param>
        /// <param name="data">标记数据</param>
        public static void LableHorizontal(Mat image, int x1, int y1, int x2, int y2, double data)
        {
            // Same scaling as LabelVertical. The ticks are vertical, 10 pixels tall, at x1 and x2
            // on row y1, and the text goes at the int midpoint of x1 and x2.
            const double ratio = 0.2689;
            data = data * ratio;
            double middle = (x1 + x2) / 2;
            LineShow(image, x1, y1, x2, y2, "blue");//连接两点
            LineShow(image, x1, y1 - 5, x1, y1 + 5, "blue");//端点
            LineShow(image, x2, y1 - 5, x2, y1 + 5, "blue");//端点
            TextShow(image, data, (int)middle, y1);
        }

        /// <summary>
        /// 取出粘接物区域
        /// </summary>
        /// <param name="imageContour">轮廓信息灰度图</param>
        /// <param name="imageRed">红色通道灰度图</param>
        /// <param name="upperBound">数据区域上边界</param>
        /// <param name="lowerBound">数据区域下边界</param>
        /// <param name="leftBound">数据区域左边界</param>
        /// <param name="rightBound">数据区域右边界</param>
        public static void GlueArea(Mat imageContour, Mat imageRed, out Mat result, int upperBound, int lowerBound, int leftBound, int rightBound)
        {
            int rows = lowerBound - upperBound;//裁剪区域行数
            int cols = rightBound - leftBound;//裁剪区域列数
            // maskBlack starts all black. CopyTo copies imageRed only where the inverted contour
            // is nonzero, that is, wherever the contour byte is not 255, so fully white contour
            // pixels stay black.
            Mat maskBlack = new Mat(imageRed.Size(), imageRed.Type(), Scalar.All(0));//黑色掩模
            imageRed.CopyTo(maskBlack, ~imageContour);//掩膜生成，去除轮廓线内信息

            Mat ROI;//裁剪图像
            BasFunction.InterceptMat(maskBlack, out ROI, upperBound, lowerBound, leftBound, rightBound);//裁剪

            Mat blur = new Mat(ROI.Size(), ROI.Type());
            // A 3x3 mean blur comes first; the blurred crop is then thresholded at its own average
            // brightness from AverageThreshold.
            Cv2.Blur(ROI, blur, new OpenCvSharp.Size(3, 3));//均值滤波，去除噪点

            double value = 0;
            AverageThreshold(blur, out value);//局部平均阈值
            Mat binary = new Mat();
            Cv2.Threshold(blur, binary, value, 255, ThresholdTypes.Binary); //灰度二值化

            Mat closing = new Mat();
            Mat element = Cv2.GetStructuringElement(MorphShapes.Rect, new OpenCvSharp.Size(5, 5));
            // Closing with a 5x5 rectangle fills small dark gaps between bright areas.
            Cv2.MorphologyEx(binary, closing, MorphTypes.Close, element);//形态学闭操作
            // OpenCvSharp Size is width then height, so this erosion kernel spans 10 columns and 1
            // row and removes bright runs narrower than 10 columns.
            Mat kernelErode = Cv2.GetStructuringElement(MorphShapes.Rect, new OpenCvSharp.Size(10, 1));//竖直方向腐蚀，去除三角区
            Mat erode = new Mat();
            Cv2.Erode(closing, erode, kernelErode);

            // result has imageRed's size and type, so the processed crop can be written back at
            // its original place.
            result = new Mat(imageRed.Size(), imageRed.Type(), Scalar.All(0));//新建空白图像

            // Writes the processed ROI back at its original offset; all pixels outside the ROI
            // stay black.
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; ++j)
                {
                    byte pixelValue = erode.Get<byte>(i, j);
                    result.Set<byte>(i + upperBound, j + leftBound, pixelValue);
                }
            }
        }

        /// <summary>
        /// 求取裂纹边界纵坐标点
        /// </summary>
        /// <param name="imageContour">轮廓图像</param>
        /// <param name="upperWaist">上裂纹边界纵坐标点</param>
        public static void GetWaist(Mat imageContour, out int[] upperWaist, int upperBound, int lowerBound, int middle)
        {
            // Inverts the contour, keeps rows upperBound to lowerBound over the full width, and
            // totals each column of the converted array. col is indexed by image column.
            Mat inter;
            BasFunction.InterceptMat(~imageContour, out inter, upperBound, lowerBound, 0, imageContour.Cols);
            int[,] array = BasFunction.Mat2Array(inter);
            array = BasFunction.ConversionRange(array);
            int[] col = BasFunction.Sum(array, 1);

            int topWaist = 0;
            int bottomWaist = 0;

            // Moving left from middle, the first column with content stops the scan, and topWaist
            // is the column just right of it. Moving right, bottomWaist is the column just left of
            // the first hit. Example: middle 1000 with hits at 940 and 1060 gives {941, 1059}. If
            // column middle itself has content, the result is {middle + 1, middle - 1}. The left
            // scan stops before column 1, so with no hit there topWaist stays 0.
            for (int i = middle; i > 1; i--)
            {
                if (col[i] > 0)
                {
                    topWaist = i + 1;
                    break;
                }
            }

            // The loop limit is imageContour.Cols but it indexes col, so col must be at least that
            // long.
            for (int j = middle; j < imageContour.Cols; j++)
            {
                if (col[j] > 0)
                {
                    bottomWaist = j - 1;
                    break;
                }
            }
            upperWaist = new int[2] { topWaist, bottomWaist };
        }

        /// <summary>
        /// 求取较准确裂纹边界纵坐标点
        /// </summary>
        /// <param name="imageContour">轮廓图像</param>
        /// <param name="lowerWaist">下裂纹边界纵坐标点</param>
        public static void GetLowerWaist(Mat imageContour, out int[] lowerWaist, int upperBound, int lowerBound, int[] dataArea)
        {
            Mat inter;
            // The crop starts at column dataArea[0], so col is indexed from 0 and the loops below
            // move their image columns back by dataArea[0].
            BasFunction.InterceptMat(imageContour, out inter, upperBound - 10, lowerBound - 20, dataArea[0], dataArea[3]);
            int[,] array = BasFunction.Mat2Array(inter);
            array = BasFunction.ConversionRange(array);
            int[] col = BasFunction.Sum(array, 1);
            // The crop covers rows upperBound - 10 to lowerBound - 20. topWaist is one column left
            // of the first column with content, and bottomWaist one column right of the last, both
            // in image columns. Example: dataArea[0] 500 with first content at col[30] gives
            // topWaist 529.
            int topWaist = 0;
            int bottomWaist = 0;

            for (int i = dataArea[0]; i < dataArea[3]; i++)
            {
                if (col[i - dataArea[0]] > 0)
                {
                    topWaist = i - 1;
                    break;
                }
            }

            // The right scan starts at dataArea[3] - 1 and stops before dataArea[0]. A side with
            // no content stays 0.
            for (int j = dataArea[3] - 1; j > dataArea[0]; j--)
            {
                if (col[j - dataArea[0]] > 0)
                {
                    bottomWaist = j + 1;
                    break;
                }
            }
            lowerWaist = new int[2] { topWaist, bottomWaist };
        }

        /// <summary>
        /// 拉伸图像部分轮廓
        /// </summary>
        /// <param name="imageContour">灰度轮廓图像</param>
        /// <param name="array">矩阵</param>
        /// <param name="direction">图像方向</param>
        /// <param name="result">拉伸后图像</param>
        public static void SplitArea(Mat imageContour, int[,] array, string direction, out Mat result)
        {
            int[] col = BasFunction.Sum(array, 1);//统计每列白色数量

            // valueLeft holds four columns: [0] the first column with content, [1] the first empty
            // column after it, [3] the last column with content, and [2] the last empty column
            // before [3]. Example: content in columns 100 to 399 and 900 to 1999 gives {100, 400,
            // 899, 1999}.
            int[] valueLeft = new int[4];//存储值

            for (int i = 0; i < col.Length; i++)//求下分界线
            {
                if (col[i] > 0)
                {
                    valueLeft[0] = i;
                    break;
                }
            }

            for (int i = valueLeft[0]; i < col.Length; i++)
            {
                if (col[i] == 0)
                {
                    valueLeft[1] = i;
                    break;
                }
            }

            for (int i = col.Length - 1; i > valueLeft[1]; i--)//求上分界线
            {
                if (col[i] > 0)
                {
                    valueLeft[3] = i;
                    break;
                }
            }

            for (int i = valueLeft[3]; i > valueLeft[1]; i--)
            {
                if (col[i] == 0)
                {
                    valueLeft[2] = i;
                    break;
                }
            }

            // For "right", when the first run is narrower than 500 columns and the gap is wider
            // than 100, SetNumber gets columns 0 to valueLeft[2] with 0. For "left", when the last
            // run is narrower than 500 and the gap is wider than 100, it gets columns valueLeft[1]
            // to the right edge. With the example above, "right" sees a width of 300 and a gap of
            // 499, so the left run is targeted.
            switch (direction)
            {
                case "right":
                    if (valueLeft[1] - valueLeft[0] < 500)
                    {
                        if (valueLeft[2] - valueLeft[1] > 100)
                            BasFunction.SetNumber(imageContour, out imageContour, 0, imageContour.Rows, 0, valueLeft[2], 0);
                    }
                    // Runs for either known direction regardless of the checks, passing rows 0 to
                    // 300 over all columns with value 0.
                    BasFunction.SetNumber(imageContour, out imageContour, 0, 300, 0, imageContour.Cols, 0);
                    break;
                case "left":
                    if (valueLeft[3] - valueLeft[2] < 500)
                    {
                        if (valueLeft[2] - valueLeft[1] > 100)
                            BasFunction.SetNumber(imageContour, out imageContour, 0, imageContour.Rows, valueLeft[1], imageContour.Cols, 0);

                    }
                    BasFunction.SetNumber(imageContour, out imageContour, 0, 300, 0, imageContour.Cols, 0);//去除上部轮廓
                    break;
                default:
                    break;
            }
            // For an unknown direction no SetNumber call runs, and result is the same Mat that was
            // passed in.
            result = imageContour;
        }

        /// <summary>
        /// 填涂纵坐标小于第二峰值处纵坐标的区域
        /// </summary>
        /// <param name="imageContour">轮廓图像</param>
        /// <param name="result">填涂后图像</param>
        public static void Fill(Mat imageContour, out Mat result)
        {
            int[,] array = BasFunction.Mat2Array(imageContour);//灰度图转成数组
            array = BasFunction.ConversionRange(array);
            int[] row = BasFunction.Sum(array, 2);//统计每行白色数量

            int max = BasFunction.Max(row);//每行白色数量最大值

            int value = 0;

            // value is the first row whose white total exceeds max - 50. Example: max 1200 needs
            // more than 1150. SetNumber then receives rows value to Rows over all columns with
            // 255.
            for (int i = 0; i < imageContour.Rows; i++)
            {
                if (row[i] > max - 50)
                {
                    value = i;
                    break;
                }
            }

            BasFunction.SetNumber(imageContour, out result, value, imageContour.Rows, 0, imageContour.Cols, 255);
        }

        /// <summary>
        /// 提取数据区域横坐标边界（填涂后）
        /// </summary>
        /// <param name="imageContour">图像</param>
        /// <param name="dataArea">数据区域横坐标边界数组</param>
        public static void DataArea2(Mat imageContour, out int[] dataArea)
        {
            // Column totals come from Fill's output, not from imageContour directly.
            Mat imageFill;
            Fill(imageContour, out imageFill);

            int[,] array = BasFunction.Mat2Array(imageFill);
            array = BasFunction.ConversionRange(array);
            int[] col = BasFunction.Sum(array, 1);//统计每列白色数量 

            int max = BasFunction.Max(col);//统计矩阵每列白色数量


            dataArea = new int[2];
            // dataArea[0] is the first column whose total exceeds the busiest column's total minus
            // 10.
            for (int i = 0; i < col.Length; i++)
            {
                if (col[i] > max - 10)
                {
                    dataArea[0] = i;
                    break;
                }
            }

            // The right edge is the last column within 10 of the peak, searched only beyond
            // dataArea[0] + 150. If the scan reaches dataArea[0] + 151 without a hit, the width is
            // fixed at 150. Example: dataArea[0] 300 scans down to column 451 and falls back to
            // 450. If the last column is at or before dataArea[0] + 150, the loop never runs and
            // dataArea[1] stays 0.
            for (int i = col.Length - 1; i > dataArea[0] + 150; i--)
            {
                if (col[i] > max - 10)
                {
                    dataArea[1] = i;
                    break;
                }
                else if (i == dataArea[0] + 151)
                {
                    dataArea[1] = dataArea[0] + 150;
                    break;
                }

            }
        }

        /// <summary>
        /// 提取竖直边界
        /// </summary>
        /// <param name="array">数组</param>
        /// <param name="result">平均纵坐标值</param>
        public static void ExtractVerticalLines(int[,] array, out double result, int upperBound, int lowerBound)
        {
            int rows = array.GetLength(0);
            int cols = array.GetLength(1);
            // For each row from upperBound up to lowerBound, stores the rightmost positive column.
            // The scan stops before column 0, so a hit only in column 0 is not recorded.
            int[] line = new int[rows];

            for (int i = upperBound; i < lowerBound; i++)
                for (int j = cols - 1; j > 0; j--)
                    if (array[i, j] > 0)
                    {
                        line[i] = j;
                        break;
                    }

            int add = 0;
            BasFunction.Sum(line, out add);
            int lineNum = 0;
            BasFunction.Count(line, out lineNum);
            // Rows with no hit store 0 and fall out because Count skips zeros; no hit at all throws.
            result = add / lineNum + (double)(add % lineNum) / lineNum;
        }

        /// <summary>
        ///重提取竖直边界
        /// </summary>
        /// <param name="array">数组</param>
        /// <param name="result">平均纵坐标值</param>
        public static void ExtractVerticalLines(int[,] array, out double result, int upperBound, int lowerBound, double basic)
        {
            int rows = array.GetLength(0);
            int[] line = new int[rows];

            // Searches a band of columns left of basic. After the first 5-column shift it covers
            // basic - 20 down to basic - 49, scanned right to left, so each hit is the positive
            // pixel nearest basic. Example: basic 600.4 first scans columns 580 down to 551, then
            // 575 down to 546.
            int leftBoundNew = (int)basic - 45;
            int rightBoundNew = (int)basic - 15;
            for (int i = 0; i < rows; i++)
            {
                line[i] = 0;
            }

            int lineNum = 0;
            BasFunction.Count(line, out lineNum);
            // Hits persist across passes. The band moves left until Count reports at least five,
            // and moving past column 0 makes the indexer throw IndexOutOfRangeException.
            while (lineNum < 5)
            {
                leftBoundNew = leftBoundNew - 5;
                rightBoundNew = rightBoundNew - 5;

                for (int i = upperBound; i < lowerBound; i++)
                {
                    for (int j = rightBoundNew; j > leftBoundNew; j--)
                    {
                        if (array[i, j] > 0)
                        {
                            line[i] = j;
                            break;
                        }
                    }
                }

                BasFunction.Count(line, out lineNum);
            }

            int add = 0;
            BasFunction.Sum(line, out add);
            // The loop only ends once at least five hits are counted, so the divisor is nonzero.
            result = (double)add / lineNum;
        }

        /// <summary>
        /// 提取竖直边界
        /// </summary>
        /// <param name="array">数组</param>
        /// <param name="result">平均纵坐标值</param>
        public static void ExtractVerticalLines2(int[,] array, out double result, int upperBound, int lowerBound)
        {
            int rows = array.GetLength(0);
            int cols = array.GetLength(1);
            // Like ExtractVerticalLines, but takes the leftmost positive column in each row,
            // including column 0. A hit in column 0 stores 0, the same value as a row with no hit.
            int[] line = new int[rows];

            for (int i = upperBound; i < lowerBound; i++)
                for (int j = 0; j < cols; j++)
                    if (array[i, j] > 0)
                    {
                        line[i] = j;
                        break;
                    }

            int add = 0;
            BasFunction.Sum(line, out add);
            int lineNum = 0;
            BasFunction.Count(line, out lineNum);
            // If Count reports 0, this int division throws DivideByZeroException.
            result = add / lineNum + (double)(add % lineNum) / lineNum;
        }

        /// <summary>
        /// 提取竖直边界
        /// </summary>
        /// <param name="array">数组</param>
        /// <param name="result">平均纵坐标值</param>
        public static void ExtractVerticalLines2(int[,] array, out double result, int upperBound, int lowerBound, double basic)
        {
            int rows = array.GetLength(0);
            int[] line = new int[rows];

            // Searches a band right of basic. The first pass covers columns basic + 20 to basic +
            // 49 left to right, taking the positive pixel nearest basic. Example: basic 600 gives
            // 620 to 649, then 625 to 654. Moving past the last column throws
            // IndexOutOfRangeException.
            int leftBoundNew = (int)basic + 15;
            int rightBoundNew = (int)basic + 45;
            for (int i = 0; i < rows; i++)
            {
                line[i] = 0;
            }

            int lineNum = 0;
            BasFunction.Count(line, out lineNum);
            while (lineNum < 5)
            {
                leftBoundNew = leftBoundNew + 5;
                rightBoundNew = rightBoundNew + 5;

                for (int i = upperBound; i < lowerBound; i++)
                {
                    for (int j = leftBoundNew; j < rightBoundNew; j++)
                    {
                        if (array[i, j] > 0)
                        {
                            line[i] = j;
                            break;
                        }
                    }
                }

                BasFunction.Count(line, out lineNum);
            }

            int add = 0;
            BasFunction.Sum(line, out add);
            result = (double)add / lineNum;
        }

        /// <summary>
        /// 计算初母线倒角
        /// </summary>
        /// <param name="array">矩阵数据</param>
        /// <param name="upperBound">目标区域上边界</param>
        /// <param name="lowerBound">目标区域下边界</param>
        /// <param name="basic">基准值</param>
        /// <param name="cucaodu">计算值</param>
        /// <param name="coordinate">局部拐点坐标</param>
        public static void Cucaodu(int[,] array, int upperBound, int lowerBound, int basic, out int cucaodu, out int[] coordinate)
        {
            // Keeps rows upperBound to lowerBound over all columns. find[i, 0] is treated as a row
            // within that crop, since upperBound is added back when a point is stored.
            int[,] array1 = BasFunction.InterceptArray(array, upperBound, lowerBound, 0, array.GetLength(1));
            int[,] find;
            BasFunction.Find(array1, out find);
            cucaodu = 0;
            int temp = 0;
            // coordinate stays {0, 0} and cucaodu stays 0 when no point qualifies.
            coordinate = new int[2];
            for (int i = 0; i < find.GetLength(0); i++)
            {
                // Measures how far a point's column lies right of basic. Offsets of 50 or more are
                // ignored, and the largest remaining offset wins, the first point on ties.
                // Example: basic 400 with points in columns 430 and 460 keeps 30 from column 430.
                if (find[i, 1] > basic)
                {
                    temp = Math.Abs(find[i, 1] - basic);
                }
                if (cucaodu < temp && temp < 50)
                {
                    cucaodu = temp;
                    coordinate[0] = find[i, 0] + upperBound;
                    coordinate[1] = find[i, 1];
                }
            }
        }

        /// <summary>
        /// 移除上侧光层
        /// </summary>
        /// <param name="imageContour">轮廓图像</param>
        /// <param name="imageRed">红色通道灰度图像</param>
        /// <param name="result">移除上侧光层后的图像</param>
        /// <param name="direction">方向</param>
        public static void RemoveLightSiceng(Mat imageContour, Mat imageRed, out Mat result, string direction)
        {
            Mat sobel;
            Sobel(imageRed, out sobel);
            // Size(1, 3) is 1 column wide and 3 rows tall. The three erosions remove bright
            // gradient features shorter than the kernel in the vertical direction, so column-like
            // structures dominate the column totals.
            Mat kernelErode = Cv2.GetStructuringElement(MorphShapes.Rect, new OpenCvSharp.Size(1, 3));//腐蚀核
            Mat erode = new Mat();
            Cv2.Erode(sobel, erode, kernelErode);
            Cv2.Erode(erode, erode, kernelErode);
            Cv2.Erode(erode, erode, kernelErode);
            int[,] array = BasFunction.Mat2Array(erode);
            array = BasFunction.ConversionRange(array);
            int[] col = BasFunction.Sum(array, 1);
            // A column qualifies when its total exceeds max - 50; the busiest column always
            // qualifies.
            int max = BasFunction.Max(col);
            int value = 0;

            // result is the same Mat object as imageContour, so the zeroing below changes the
            // caller's image. The writes use imageRed's dimensions, so imageContour must be at
            // least that large and 8-bit.
            result = imageContour;
            switch (direction)
            {
                case "left":
                    // For "left", the rightmost qualifying column and everything to its right are
                    // set to 0. Column 0 is never tested; if nothing else qualifies, value stays 0
                    // and the whole width is cleared.
                    for (int i = imageRed.Cols - 1; i > 0; i--)
                    {
                        if (col[i] > max - 50)
                        {
                            value = i;
                            break;
                        }
                    }

                    //轮廓图上侧光层去除
                    for (int i = 0; i < imageRed.Rows; i++)
                        for (int j = value; j < imageRed.Cols; j++)
                            result.Set<byte>(i, j, 0);
                    break;
                case "right":
                    // For "right", every column left of the first qualifying column is set to 0;
                    // the qualifying column itself is kept. An unknown direction leaves the image
                    // unchanged.
                    for (int i = 0; i < imageRed.Cols; i++)
                    {
                        if (col[i] > max - 50)
                        {
                            value = i;
                            break;
                        }
                    }

                    //轮廓图上侧光层去除
                    for (int i = 0; i < imageRed.Rows; i++)
                        for (int j = 0; j < value; j++)
                            result.Set<byte>(i, j, 0);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 寻找周边边界线
        /// </summary>
        /// <param name="arrayContour">轮廓信息数组</param>
        /// <param name="coordinate">局部边界点纵坐标</param>
        public static void ExtractBoundaryPoints(int[,] arrayContour, int basicCol, out int[] coordinate)
        {
            // Walks down column basicCol and records where the first white run starts, where it
            // ends (the first zero row after it), where the next run starts and where that one
            // ends. Example: white rows 50 to 59 and 120 to 139 give {50, 60, 120, 140}. A step
            // with no match leaves 0, and the next step then scans from row 0.
            coordinate = new int[4];

            //求取边界点
            for (int i = 0; i < arrayContour.GetLength(0); i++)
                if (arrayContour[i, basicCol] > 0)
                {
                    coordinate[0] = i;
                    break;
                }

            for (int i = coordinate[0]; i < arrayContour.GetLength(0); i++)
                if (arrayContour[i, basicCol] == 0)
                {
                    coordinate[1] = i;
                    break;
                }

            for (int i = coordinate[1]; i < arrayContour.GetLength(0); i++)
                if (arrayContour[i, basicCol] > 0)
                {
                    coordinate[2] = i;
                    break;
                }

            for (int i = coordinate[2]; i < arrayContour.GetLength(0); i++)
                if (arrayContour[i, basicCol] == 0)
                {
                    coordinate[3] = i;
                    break;
                }
        }

        /// <summary>
        /// 寻找周边边界线
        /// </summary>
        /// <param name="arrayContour">轮廓信息数组</param>
        /// <param name="coordinate">局部边界点纵坐标</param>
        public static void ExtractBoundaryPoints2(int[,] arrayContour, int basicRow, out int[] coordinate)
        {
            // Along row basicRow, records the first positive column and the first zero column
            // after it. Example: white columns 30 to 79 give {30, 80}. A row with no content gives
            // {0, 0}.
            coordinate = new int[2];

            //求取边界点
            for (int i = 0; i < arrayContour.GetLength(1); i++)
                if (arrayContour[basicRow, i] > 0)
                {
                    coordinate[0] = i;
                    break;
                }

            for (int i = coordinate[0]; i < arrayContour.GetLength(1); i++)
                if (arrayContour[basicRow, i] == 0)
                {
                    coordinate[1] = i;
                    return;
                }
        }

        /// <summary>
        /// 直径数据区域找边界（识别两个直径，通过对比上下界找边界）
        /// </summary>
        /// <param name="imageContour">灰度轮廓图像</param>
        /// <param name="dataArea">数据区域边界</param>
        public static void BRIVANORDataArea(Mat imageContour, out int[] dataArea)
        {
            int[,] array = BasFunction.Mat2Array(imageContour);//灰度图转成数组
            array = BasFunction.ConversionRange(array);
            int[] row = BasFunction.Sum(array, 2);//统计每行白色数量

            dataArea = new int[4];

            // The row scan starts at row 100, so content in the top 100 rows is ignored.
            // dataArea[0] is the first row with content, and dataArea[1] is the first empty row
            // after it.
            for (int i = 100; i < imageContour.Rows; i++)
            {
                if (row[i] > 0)
                {
                    dataArea[0] = i;
                    break;
                }
            }

            for (int i = dataArea[0]; i < imageContour.Rows; i++)
            {
                if (row[i] == 0)
                {
                    dataArea[1] = i;
                    break;
                }
            }

            // col is indexed by image column up to the full width, so the crop keeps every column.
            int[,] array2 = BasFunction.InterceptArray(array, dataArea[0], dataArea[1], 0, imageContour.Cols); //裁剪，防止冲突
            int[] col = BasFunction.Sum(array2, 1);//统计每列白色数量 

            int value = imageContour.Cols / 2;

            // If the center column is empty, [2] and [3] are the start and the end (the first
            // empty column) of the next run to the right. Otherwise the center lies inside a run,
            // and [2] and [3] are the nearest empty columns on either side, so [2] is then an
            // empty column rather than the run's first column.
            if (col[value] == 0)
            {
                for (int i = value; i < imageContour.Cols; i++)
                {
                    if (col[i] > 0)
                    {
                        dataArea[2] = i;
                        break;
                    }
                }

                for (int i = dataArea[2]; i < imageContour.Cols; i++)
                {
                    if (col[i] == 0)
                    {
                        dataArea[3] = i;
                        break;
                    }
                }
            }
            else
            {
                for (int i = value; i > 0; i--)
                {
                    if (col[i] == 0)
                    {
                        dataArea[2] = i;
                        break;
                    }
                }

                for (int i = value; i < imageContour.Cols; i++)
                {
                    if (col[i] == 0)
                    {
                        dataArea[3] = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 上端边界线提取
        /// </summary>
        /// <param name="arrayData">存储数据区域数据的数组</param>
        /// <param name="dataArea">数据区域横边界值[左右上下]</param>
        /// <param name="upperX">提取的上端边界横坐标数据，[左右]</param>
        public static void UpperLine(int[,] arrayData, int[] dataArea, out int[] upperX)
        {
            int[] length = new int[] { dataArea[1] - dataArea[0], dataArea[3] - dataArea[2] };//数据区域长高

            int[] row = BasFunction.Sum(arrayData, 2);//统计每行白色数量 

            int upper = 0;
            // The scan covers length[0] rows, but the threshold is 4/5 of length[1]. Example:
            // length[1] 200 needs more than 160 white pixels.
            for (int i = 0; i < length[0]; i++)
            {
                if (row[i] > length[1] * 4 / 5)
                {
                    upper = i;
                    break;
                }
            }

            int temp = 0;
            int upperNear = upper;
            // From that row, the next 10 rows are checked and the one with the largest white total
            // becomes upper, the first on ties. Rows upper to upper + 9 must exist in row.
            for (int i = upperNear; i < upperNear + 10; i++)
            {
                if (temp < row[i])
                {
                    temp = row[i];
                    upper = i;
                }
            }

            upperX = new int[2];
            // Along row upper, upperX gets the first positive column and the first zero column
            // after it, both searched only within the first length[1] columns.
            for (int i = 0; i < length[1]; i++)
            {
                if (arrayData[upper, i] > 0)
                {
                    upperX[0] = i;
                    break;
                }
            }

            for (int i = upperX[0]; i < length[1]; i++)
            {
                if (arrayData[upper, i] == 0)
                {
                    upperX[1] = i;
                    break;
                }
            }
        }

        /// <summary>
        /// 下部边界截取
        /// </summary>
        /// <param name="arrayData">数据区域数据信息</param>
        /// <param name="upperY">提取的上端边界纵坐标数据</param>
        /// <param name="lowerY">提取的下端边界纵坐标数据</param>
        public static void LowerLine(int[,] arrayData, int basic, out int upperY, out int lowerY)
        {
            upperY = 0;
            lowerY = 0;

            int[] row = BasFunction.Sum(arrayData, 2);//统计每行白色数量 

            // upperY is first the topmost row with any content, then it moves down to the first
            // row from there whose pixel in column basic is positive. lowerY is found the same way
            // from the bottom, and row 0 is never tested by those upward scans. Example: content
            // in rows 40 to 300, with column basic positive in rows 55 to 280, gives 55 and 280.
            // If column basic has no hit, each value keeps its first-pass row.
            for (int i = 0; i < row.Length; i++)
            {
                if (row[i] > 0)
                {
                    upperY = i;
                    break;
                }
            }

            for (int i = upperY; i < row.Length; i++)
            {
                if (arrayData[i, basic] > 0)
                {
                    upperY = i;
                    break;
                }
            }

            for (int i = row.Length - 1; i > 0; i--)
            {
                if (row[i] > 0)
                {
                    lowerY = i;
                    break;
                }
            }

            for (int i = lowerY; i > 0; i--)
            {
                if (arrayData[i, basic] > 0)
                {
                    lowerY = i;
                    break;
                }
            }
        }
    }
}
