using System;
using OpenCvSharp;
using myBasicFunction;

// Crops a contour image to the wide band of the view and labels the crop's height.
// dotnet run --project example -- [image] [right|left] [output]
string input = args.Length > 0 ? args[0] : "example/contour.png";
string direction = args.Length > 1 ? args[1] : "right";
string output = args.Length > 2 ? args[2] : "crop.png";

Mat image = Cv2.ImRead(input, ImreadModes.Grayscale);
if (image.Empty())
{
    Console.WriteLine("cannot read " + input);
    return 1;
}

CejuFunction.Crop(image, direction, out int cropUpperBorder, out int cropLeftBorder, out Mat imageCrop);
Console.WriteLine("cropUpperBorder: " + cropUpperBorder);
Console.WriteLine("cropLeftBorder: " + cropLeftBorder);
if (imageCrop.Empty())
{
    Console.WriteLine("the crop is empty; nothing written");
    return 0;
}
Console.WriteLine("crop: " + imageCrop.Width + " x " + imageCrop.Height);

Mat colour = new Mat();
Cv2.CvtColor(imageCrop, colour, ColorConversionCodes.GRAY2BGR);
CejuFunction.LabelVertical(colour, 20, 0, 20, imageCrop.Height - 1, imageCrop.Height);
Cv2.ImWrite(output, colour);
Console.WriteLine("written: " + output);
return 0;
