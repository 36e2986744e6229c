/*
 * Hides text in an image's pixels, saves the result as PNG, reloads the file to read the text
 * back, then sets a header on the reloaded bitmap and prints it along with the header listing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using ImageDataAdapter;

namespace Example
{
    // Example <input image> <output.png> <pixel text> <header text>
    public class Program
    {
        public static void Main(string[] args)
        {
            PixelStorage pixels = new PixelStorage();
            pixels.ImageData = new Bitmap(args[0]);
            pixels.SaveDataIntoImage(args[2]);
            // PNG is lossless, so the changed pixel values survive the file write.
            pixels.ImageData.Save(args[1], ImageFormat.Png);

            Bitmap saved = new Bitmap(args[1]);
            pixels.ImageData = saved;
            Console.WriteLine("Pixel text: " + pixels.GetDataFromImage());

            HeaderStorage header = new HeaderStorage();
            // The header is set and read on the bitmap in memory only, and the file at args[1] is
            // not written again afterwards.
            header.ImageData = saved;
            header.SetImageHeader(args[3]);
            Console.WriteLine("Header text: " + header.GetImageHeader());
            Console.Write(header.GetImageHeaders());
        }//end method
    }//end class
}
