/*
 * Provides static helpers for summing, counting, locating, cropping and elementwise arithmetic on
 * int and double arrays and on OpenCvSharp Mat images. The Mat helpers read pixels through Get<T>
 * at a fixed element type, and Mat2Array turns an 8-bit image into an int[,] that the array
 * helpers can then take. Selector arguments (n, c, sizeChoose) pick the operation, and each has a
 * fallback result when no case matches. Some methods write into an array or Mat the caller passes
 * and return that same object, so the caller's data changes; others allocate new results. Region
 * bounds are half-open (upper and left included, lower and right excluded), except Intercept,
 * which includes both ends.
 */
using System;
using OpenCvSharp;

namespace myBasicFunction
{
    public class BasFunction
    {
       /// <param name="n">1  :  col , 2 : row , 3 : no</param>
       public static int[] Sum(int[,] arr, int n)
       {
           // n picks the axis: 1 gives one sum per column, 2 one sum per row, and 3 the grand
           // total in a one-element array; e.g. {{1,2},{3,4}} gives [4,6], [3,7] or [10].
           int row=arr.GetLength(0);
           int col=arr.GetLength(1);
           // Fallback for any other n: a one-element array holding 0.
           int[] result=new int[1];
         switch(n)
         {
             case 1:
                 int[] result1=new int[col];
                 for (int j = 0; j < col; j++)
                 {
                     result1[j] = 0;
                     for (int i = 0; i < row; i++)
                     {
                         result1[j] = result1[j] + arr[i, j];
                     }
                 }
                 return result1;
             case 2:
                 int[] result2 = new int[row];
                 for (int j = 0; j < row; j++)
                 {
                     result2[j] = 0;
                     for (int i = 0; i < col; i++)
                     {
                         result2[j] = result2[j] + arr[j, i];
                     }
                 }
                 return result2;
             case 3:
                 int[] result3 = new int[1];
                 for (int j = 0; j < row; j++)
                 {
                    
                     // result3[0] is already 0 from allocation, so it needs no reset before
                     // accumulating across every row and column.
                     for (int i = 0; i < col; i++)
                     {
                         result3[0] = result3[0] + arr[j, i];
                     }
                 }
                 return result3;
             default:
                 return result; 
         }
       }

       /// <summary>
       /// 求解矩阵的和
       /// </summary>
       /// <param name="array">输入矩阵</param>
       /// <param name="sum">输出和</param>
        public static void Sum(double[,] array,out double sum)
        {
            int rows=array.GetLength(0);
            int cols=array.GetLength(1);
            // An array with zero rows or columns skips the loops and yields 0.
            sum = 0;
            for(int i=0;i<rows;i++)
            {
                for(int j=0;j<cols;j++)
                {
                    sum= sum+ array[i,j];
                }
            }
        }
        /// <summary>
        /// 求解矩阵的和
        /// </summary>
        /// <param name="array">输入矩阵</param>
        /// <param name="sum">输出和</param>
        public static void Sum(int[] array,out int sum)
        {
            int cols = array.Length;
            sum = 0;
            for (int i = 0; i < cols; i++)
            {
                sum = sum + array[i];
            }
        }

       public static void MatSum(Mat image,int n,out int[] matSum)
       {
           // Any n other than 1 or 2 leaves this one-element zero array as the output; n=1 gives
           // one sum per column, n=2 one per row.
           matSum = new int[1];
           if(n==1)
           {
                matSum=new int[image.Cols];
                for(int i=0;i<image.Cols;i++)
                {
                    matSum[i]=0;
                    for(int j=0;j<image.Rows;j++)
                    {
                        // Each element is read as a 32-bit int, so the Mat's element size must
                        // match that reading.
                        matSum[i]=matSum[i]+image.Get<int>(j,i);
                    }
                }
           }
           //横向求和
           if(n==2)
           {
                matSum=new int[image.Rows];
                for(int i=0;i<image.Rows;i++)
                {
                    matSum[i]=0;
                    for(int j=0;j<image.Cols;j++)
                    {
                        matSum[i]=matSum[i]+image.Get<int>(i,j);
                    }
                }
           }
    
       }

      public static void MatCount(Mat image,int n,out int[] matCount)
      {
          // Any n other than 1 or 2 leaves a one-element zero array; n=1 counts per column, n=2
          // per row.
          matCount = new int[1];
          //纵向求个数
          if(n==1)
          {
              matCount = new int[image.Cols];
              for (int i = 0; i < image.Cols; i++)
              {
                  matCount[i] = 0;
                  for (int j = 0; j < image.Rows; j++)
                  {
                      // Only strictly positive elements are counted; zero and negative values are
                      // skipped.
                      if(image.Get<int>(j,i)>0)matCount[i]++;
                  }
              }
          }
          //横向求个数
          if(n==2)
          {
              matCount = new int[image.Rows];
              for (int i = 0; i < image.Rows; i++)
              {
                  matCount[i] = 0;
                  for (int j = 0; j < image.Cols; j++)
                  {
                      if(image.Get<int>(i,j)>0)matCount[i]++;
                  }
              }
          }
      }

       /// <summary>
        ///矩阵(一维)最大值
       /// </summary>
       /// <param name="arr">矩阵</param>
       public static int Max(int[] arr)
       {
           // Reading arr[0] first means an empty array throws instead of returning a value.
           int max=arr[0];
           // The loop starts at 0, so the first element is compared with itself once, which leaves
           // max unchanged.
           for (int i = 0; i < arr.Length; i++)
           {
               if (max < arr[i])
               {
                   max = arr[i];                
               }
           }
           return max;
       }
       /// <summary>
       /// 最小值
       /// </summary>
       public static int Min(int[] array)
       {
           // As in Max, an empty array throws here because element 0 is read before the loop.
           int min=array[0];
           for (int i = 0; i < array.Length; i++)
           {if(min>array[i])
             min=array[i];
           }
            return min;
       }
       /// <summary>
       /// mat读入到数组arr中
       /// </summary>
       /// <param name="image">图片</param>
       public static int[,] Mat2Array(Mat image)
       {
           int rows=image.Rows;
           int cols=image.Cols;
           int[,] arr = new int[rows, cols];
           for (int k = 0; k < rows; k++)
           {
               for (int l = 0; l < cols; l++)
               {
                   // Each pixel is read as a byte and widened to int, so values lie in 0 to 255
                   // for a single-channel 8-bit image.
                   arr[k, l] = image.Get<byte>(k, l);
               }
           }
           return arr;
       }

    
       /// <summary>
       /// mat读入到二维数组array2中
       /// </summary>
       public static int[][] Mat2Array2(Mat image)
       {
           int[][] array2 = new int[image.Rows][];
            for (int k = 0; k < image.Rows; k++)
           {
                array2[k] = new int[image.Cols];
                for (int l = 0; l < image.Cols; l++)
               {
                   // Unlike Mat2Array, this reads each element as a 32-bit int and builds a jagged
                   // array with one inner array per image row.
                   array2[k][l] = image.Get<int>(k, l);
               }
           }
           return array2;
       }

    
       /// <summary>
       /// 截取矩阵
       /// </summary>
       /// <param name="array">数组</param>
       /// <param name="begin">开始索引</param>
       /// <param name="end">结束索引</param>
       /// <returns>截取的数组</returns>
       public static int[] Intercept(int[] array, int begin, int end)
       {
           // Both ends are inclusive: begin 2 and end 4 give length 3 holding array[2], array[3]
           // and array[4]; end below begin - 1 gives a negative length and the allocation throws.
           int length = end-begin+1;
           int[] arrayNew = new int[length];
           for (int i = 0; i < length; i++)
           {
                arrayNew[i] = array[ i+begin];
           }
         
           return arrayNew;
       }

       public static int[,] ConversionRange(int[,] arr)
       {
           // arrNew is the same array as arr, not a copy, so the caller's array is changed in
           // place and also returned.
           int[,] arrNew = arr;
           int rows = arr.GetLength(0);
           int cols = arr.GetLength(1);
           for (int i = 0; i < rows; i++)
           {
               for (int j = 0; j < cols; j++)
               {
                   // Positive values become 1, while zero and negative values stay as they are;
                   // e.g. {5, 0, -2} becomes {1, 0, -2}.
                   if (arr[i, j] > 0) arrNew[i, j] = 1;
               }
           }
           return arrNew;
       }
        /// <summary>
        /// 数组赋值
        /// </summary>
        /// <param name="array">数组1</param>
        /// <param name="result">数组2</param>
        /// <param name="a">值</param>
        /// <param name="c">操作</param>
       public static void OperationArray(int[] array ,out int[] result,int a,char c)
        {
            int length = array.Length;
            // result starts as zeros, so an unrecognised operator character leaves an all-zero
            // array of the input length.
            result = new int[length];
            switch (c)
            {
                case '+':
                    for (int i = 0; i < length; i++)
                    {
                        result[i] = array[i] + a;
                    }
                    break;
                case '-':
                    for (int i = 0; i < length; i++)
                    {
                        result[i] = array[i] - a;
                    }
                    break;
                case '*':
                    for (int i = 0; i < length; i++)
                    {
                        result[i] = array[i] * a;
                    }
                    break;
                case '/':
                    for (int i = 0; i < length; i++)
                    {
                        // Integer division truncates toward zero (7/2 gives 3, -7/2 gives -3), and
                        // a equal to 0 throws DivideByZeroException.
                        result[i] = array[i] / a;
                    }
                    break;
                default:
                    break;

            }
        }

       /// <summary>
       /// 截取数组
       /// </summary>
       public static int[,] InterceptArray(int[,] array1,int[,]array2, int upperBound, int lowerBound, int leftBoundary, int rightBoundary)
        {
            
            // Copies only rows upperBound to lowerBound - 1 and columns leftBoundary to
            // rightBoundary - 1 into array2 at the same indices; array2 is changed and returned,
            // and both arrays must cover that region.
            for (int i = upperBound; i < lowerBound; i++)
            {
                for (int j = leftBoundary; j < rightBoundary; j++)
                    array2[i, j] = array1[i, j];
            }
            return array2;
        }


       /// <summary>
       /// 截取数组
       /// </summary>
       public static int[,] InterceptArray(int[,] array1, int[,] array2, int upperBound, int lowerBound, int leftBoundary, int rightBoundary,int minute)
       {

           // Each copied cell becomes minute minus the source value, e.g. minute 255 and value 200
           // give 55; cells outside the region keep whatever array2 already held.
           for (int i = upperBound; i < lowerBound; i++)
           {
               for (int j = leftBoundary; j < rightBoundary; j++)
                   array2[i, j] = minute - array1[i, j]; 
           }
           return array2;
       }

       /// <summary>
       /// 截取矩阵区域
       /// </summary>
       /// <param name="array">排序数组里面的数字</param>
       /// <param name="upperBound">上界</param>
       /// <param name="lowerBound">下界</param>
       /// <param name="leftBound">左界</param>
       /// <param name="rightBound">右界</param>
       public static int[,] InterceptArray(int[,]array,int upperBound,int lowerBound,int leftBound,int rightBound)
       {
           // The result is (lowerBound - upperBound) by (rightBound - leftBound) and is shifted to
           // start at 0; e.g. bounds 1, 3, 2, 5 give a 2 by 3 array whose [0,0] is array[1,2].
           int rows = lowerBound - upperBound ;
           int cols=rightBound-leftBound;
           int[,] arrayIn = new int[rows, cols];
           for (int i = 0; i < rows; i++)
           {
         
               for (int j = 0; j < cols; j++)
               {
               arrayIn[i, j] = array[i+upperBound, j+leftBound];
               }
           }
           return arrayIn;
       }
        /// <summary>
        /// 截取矩阵区域
        /// </summary>
        public static  double[,] InterceptArray(double[,] array1, double[,] array2, int upperBound, int lowerBound, int leftBoundary, int rightBoundary)
        {

            // Same in-place region copy as the int overload: array2 is written at the source
            // indices and returned.
            for (int i = upperBound; i < lowerBound; i++)
            {
                for (int j = leftBoundary; j < rightBoundary; j++)
                    array2[i, j] =array1[i, j];
            }
            return array2;
        }

       /// <summary>
       /// 求出一维数组大于0的个数
       /// </summary>
       /// <param name="array">数组</param>
       /// <param name="count">数量大小</param>
       public static void Count(int[] array ,out int count)
        {count=0;
            // Only values strictly above 0 are counted; an empty array yields 0.
            for (int i = 0; i < array.Length; i++)
            {
                if(array[i]>0)
                    {
                        count=count+1;
                    }
            }
        }
       /// <summary>
       /// 求出二维阵大于0的个数
       /// </summary>
       public static void Count(int[,] array, out int count)
       {
           count = 0;
           int rows=array.GetLength(0);
           int cols=array.GetLength(1);
           for (int i = 0; i < rows; i++)
           {
               for (int j = 0; j < cols; j++)
               {
                   if (array[i, j] > 0)
                   {
                       count = count + 1;
                   }
               }
           }
       }

        /// <summary>
        /// 求出二维阵大于0的个数
        /// </summary>
        public static void Count(double[,] array, out int count)
        {
            count = 0;
            int rows = array.GetLength(0);
            int cols = array.GetLength(1);
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    // Only values strictly above zero count, so 0.0 and negative doubles are
                    // skipped.
                    if (array[i, j] > 0.00)
                    {
                        count = count + 1;
                    }
                }
            }
        }
        /// <summary>
        /// 求解Mat的明度个数
        /// </summary>
        /// <param name="image">矩阵</param>
        /// <param name="count">大于0的数量</param>
       public static void Count(Mat image,out int count)
           {
                 count = 0;
                 for (int i = 0; i < image.Rows; i++)
               {
                   for (int j = 0; j < image.Cols; j++)
                   {
                       // Counts 8-bit pixels above zero.
                       if (image.Get<byte>(i, j) > 0)
                           count = count + 1;

                   }
               }
           }
        /// <summary>
        /// 求解距离
        /// </summary>
        /// <param name="a">矩阵1</param>
        /// <param name="b">矩阵2</param>
        /// <param name="result">距离</param>
        public static void  Distance(double[] a,double[] b, out double result)
        {
            // Only the first two elements of each array are used, giving the planar Euclidean
            // distance; e.g. (0,0) and (3,4) give 5.
            result=Math.Sqrt(Math.Pow(a[0]-b[0],2)+Math.Pow(a[1]-b[1],2));
        }

        /// <summary>
        /// 查取数组值大于0的下标
        /// </summary>
        /// <param name="array">输入data</param>
        /// <param name="arrayNew"> 返回data</param>
        public static void Find(int[,]array,out int[,]arrayNew)
        {
            int count = 0;
            int k = 0;
            int rows = array.GetLength(0);
            int cols=array.GetLength(1);
            // The first pass sizes the output by the number of positive cells, and the second pass
            // uses the same > 0 test, so k ends exactly at count.
            BasFunction.Count(array, out count);
            arrayNew=new int[count,2];
            for(int i=0;i<rows;i++)
            {
                for(int j=0;j<cols;j++)
                {
                    if(array[i,j]>0)
                    {
                        // Coordinates are stored in row-major order as (row, column) pairs; e.g.
                        // {{0,5},{3,0}} gives [0,1] then [1,0].
                        arrayNew[k,0]=i;
                        arrayNew[k,1]=j;
                        k=k+1;
                    }
                }
            }
        }

        public static void ChooseSize(double a,double b,string sizeChoose,out double result)
        {
            // Any sizeChoose other than exactly "big" or "small" (the string switch is
            // case-sensitive) leaves 0.0; when a equals b either branch returns that same value.
            result = 0.0;
            switch (sizeChoose)
            {
                case "big":
                    if (a > b)
                        result = a;
                    else
                        result = b;
                    break;
                case "small":
                    if (a < b)
                        result = a;
                    else
                        result = b;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 创建数组
        /// </summary>
        public static void Zeros(int rows, int cols, out int[,]array)
        {
            // A negative rows or cols makes this allocation throw.
            array = new int[rows, cols];
            for(int i=0;i<rows;i++)
            {
                for(int j=0;j<cols;j++)
                {
                    array[i,j]=0;
                }
            }
        }

        public static void Zeros(int rows, int cols, out double[,] array)
        {
            array = new double[rows, cols];
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    array[i, j] = 0;
                }
            }
        }
        /// <summary>
        /// 数组对应相乘
        /// </summary>
        public static void DotMultiplication(double[,]array1,double[,] array2,out double[,] arrayResult,int upperBound ,int lowerBound ,int leftMargin,int rightMargin)
        {
            int rows=array1.GetLength(0);
            int cols=array1.GetLength(1);
            // The result has array1's full size, but only the half-open region gets products, so
            // every cell outside it stays 0; array2 must cover that region.
            arrayResult = new double[rows, cols];
            for (int i = upperBound; i < lowerBound; i++)
            {
                for (int j = leftMargin; j < rightMargin; j++)
                {
                    arrayResult[i, j] = array1[i, j] * array2[i, j];
                }
            }
        }

        public static void InterceptMat(Mat image, out Mat result, int upperBound, int lowerBound, int leftBound, int rightBound)
        {
            // Same half-open bounds as InterceptArray; e.g. bounds 10, 20, 5, 15 give a 10 by 10
            // Mat whose (0,0) is the source pixel (10,5).
            int rows=lowerBound-upperBound;
            int cols=rightBound-leftBound;
            // The new Mat takes image's element type, so the byte-wise copy below fills it element
            // by element.
            result = new Mat(rows, cols, image.Type());
            for(int i=0;i<rows;i++)
            {
                for(int j=0;j<cols;j++)
                {
                    // Reads and writes each element as a byte, for the 8-bit images that the callers pass.
                    byte s = image.Get<byte>(i + upperBound, j + leftBound);
                    result.Set(i, j, s);
                }
            }
        }

        public static void SetNumber(Mat image, out Mat result, int upperBound, int lowerBound, int leftBound, int rightBound,int value)
        {
            // result refers to the same Mat as image, so the fill changes the caller's image and
            // no copy is made.
            result = image;
            // Fills rows upperBound to lowerBound - 1 and columns leftBound to rightBound - 1; all
            // bounds must lie inside the image.
            for(int i=upperBound;i<lowerBound;i++)
            {
                for(int j=leftBound;j<rightBound;j++)
                {
                    // Writes the value as the 8-bit element of the image.
                    result.Set(i, j, (byte)value);
                }
            }
        }
    }
}
