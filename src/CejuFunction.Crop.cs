/*
 * Cuts a contour image down to the part holding the contour. Rows are totalled for nonzero pixels,
 * and the strip runs from the first non-empty row at or after row 300 to the last non-empty row.
 * The strip's columns are then totalled to find its two outer runs of content, and direction
 * decides which run is kept. cropUpperBorder and cropLeftBorder let callers map crop coordinates
 * back to the input image.
 */
using OpenCvSharp;

namespace myBasicFunction
{
    /// <summary>
    /// 裁剪
    /// </summary>
    public partial class CejuFunction
    {
        /// <summary>
        /// 裁剪左右无效区域
        /// </summary>
        /// <param name="imageContour">提取轮廓图像</param>
        /// <param name="direction">左右视觉</param>
        /// <param name="cropUpperBorder">提取上边界</param>
        /// <param name="cropLeftBorder">提取左边界</param>
        /// <param name="imageCrop">裁剪后图像</param>
        public static void Crop(Mat imageContour, string direction, out int cropUpperBorder, out int cropLeftBorder, out Mat imageCrop)
        {
            // Counts any nonzero byte as white, so the image must be 8-bit single channel.
            int[] line = new int[imageContour.Rows];//统计矩阵每行白色数量

            for (int i = 0; i < imageContour.Rows; i++)
            {
                line[i] = 0;
                for (int j = 0; j < imageContour.Cols; j++)//重置每行统计值
                {
                    int pixelValue = imageContour.Get<byte>(i, j);

                    if (pixelValue > 0)
                    {
                        line[i] = line[i] + 1;//计数
                    }
                }
            }

            // Rows before 300 are never used for the top edge. If no row from 300 on has content,
            // cropUpperBorder stays 0 and the strip starts at row 0.
            cropUpperBorder = 0;//初始化
            int cropLowerBorder = 0;//初始化
            //通过上边界裁剪
            for (int i = 300; i < line.Length; i++)
            {
                if (line[i] > 0)
                {
                    cropUpperBorder = i;
                    break;
                }
            }

            // Scans upward down to cropUpperBorder, so a contour on one row gives a one-row crop.
            for (int i = line.Length - 1; i >= cropUpperBorder; i--)
            {
                if (line[i] > 0)
                {
                    cropLowerBorder = i;
                    break;
                }
            }

            //继续左右裁剪
            imageCrop = imageContour[cropUpperBorder, cropLowerBorder + 1, 0, imageContour.Cols];

            int[] column = new int[imageCrop.Cols];//统计矩阵每列白色数量

            for (int i = 0; i < imageCrop.Cols; i++)
            {
                column[i] = 0;
                for (int j = 0; j < imageCrop.Rows; j++)//重置每行统计值
                {
                    int pixelValue = imageCrop.Get<byte>(j, i);

                    if (pixelValue > 0)
                    {
                        column[i] = column[i] + 1;//计数
                    }
                }
            }

            // Same four-entry layout as SplitArea: [0] is the first column with content, [1] the
            // first empty column after it, [3] the last column with content, and [2] the last
            // empty column before it.
            int[] valueLeft = new int[4];//存储值

            //求左右极限位置坐标
            for (int i = 0; i < imageCrop.Cols; i++)
            {
                if (column[i] > 0)
                {
                    valueLeft[0] = i;
                    break;
                }
            }

            for (int i = valueLeft[0]; i < imageCrop.Cols; i++)
            {
                if (column[i] == 0)
                {
                    valueLeft[1] = i;
                    break;
                }
            }

            for (int i = imageCrop.Cols - 1; i > valueLeft[1]; i--)
            {
                if (column[i] > 0)
                {
                    valueLeft[3] = i;
                    break;
                }
            }

            for (int i = valueLeft[3] - 1; i > valueLeft[1]; i--)
            {
                if (column[i] == 0)
                {
                    valueLeft[2] = i;
                    break;
                }
            }
            Mat imageCrop2 = new Mat();

            cropLeftBorder = 0;//初始化

            // A run is kept only when the other run is under 500 columns, the kept run is over 500
            // and the gap is over 100. "right" keeps columns valueLeft[2] through valueLeft[3],
            // and "left" keeps valueLeft[0] up to valueLeft[1]. Otherwise imageCrop2 stays an
            // empty Mat and replaces imageCrop, while cropLeftBorder is still set.
            switch (direction)
            {
                case "right":
                    if (valueLeft[1] - valueLeft[0] < 500 && valueLeft[3] - valueLeft[2] > 500)
                    {
                        if (valueLeft[2] - valueLeft[1] > 100)
                            imageCrop2 = imageCrop[0, imageCrop.Rows, valueLeft[2], valueLeft[3] + 1];
                    }
                    cropLeftBorder = valueLeft[2];
                    break;
                case "left":
                    if (valueLeft[3] - valueLeft[2] < 500 && valueLeft[1] - valueLeft[0] > 500)
                    {
                        if (valueLeft[2] - valueLeft[1] > 100)
                            imageCrop2 = imageCrop[0, imageCrop.Rows, valueLeft[0], valueLeft[1]];
                    }
                    cropLeftBorder = valueLeft[0];
                    break;
                default:
                    break;
            }
            imageCrop = imageCrop2;


        }
    }
}
