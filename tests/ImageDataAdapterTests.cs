/*
 * xUnit tests that run PixelStorage and HeaderStorage against bitmaps held in memory. The pixel
 * tests check that text survives a PNG save and load, that a stored size is spread over one pixel,
 * and that text too long for the image throws. The header tests check that a header reads back, is
 * not kept as plain text, shows up in the listing, and can be set on a PNG that has no metadata
 * chunks.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Xunit;

namespace ImageDataAdapter.Tests
{
    public class ImageDataAdapterTests
    {
        #region helpers

        /// <summary>
        /// Encodes the bitmap as PNG and decodes it again, so a test sees only what survives the
        /// file format. The stream is left open because GDI+ needs it for as long as the Bitmap
        /// exists.
        /// </summary>
        private static Bitmap SavedAndLoadedAsPng(Bitmap image)
        {
            MemoryStream stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            return new Bitmap(stream);
        }//end method

        #endregion

        #region pixel storage

        // A height ending in 6 puts pixel (3,2) on a data pixel.
        [Theory]
        [InlineData(80, "Hidden in green")]
        [InlineData(80, "Café crème")]
        [InlineData(256, "The quick brown fox jumps over the lazy dog. The quick brown fox jumps over the lazy dog.")]
        public void PixelTextComesBackAfterPngSaveAndLoad(int height, string text)
        {
            PixelStorage storage = new PixelStorage();
            storage.ImageData = new Bitmap(100, height);

            storage.SaveDataIntoImage(text);

            // Both counters end at the pixel count, for example 100 × 80 = 8000, so saving walks
            // every pixel.
            Assert.Equal(100 * height, storage.LongOperationMax);
            Assert.Equal(100 * height, storage.LongOperationCurrent);
            storage.ImageData = SavedAndLoadedAsPng(storage.ImageData);
            Assert.Equal(text, storage.GetDataFromImage());
            Assert.Equal(storage.LongOperationMax, storage.LongOperationCurrent);
        }//end method

        /// <summary>
        /// The channels fill in order, each up to 255: 300 gives 255 red and 45 green, and 600
        /// gives 255, 255 and 600 − 510 = 90 blue.
        /// </summary>
        [Theory]
        [InlineData(200, 200, 0, 0)]
        [InlineData(300, 255, 45, 0)]
        [InlineData(600, 255, 255, 90)]
        public void DataSizeIsSpreadOverRedGreenBlueOfTheSizePixel(int size, int red, int green, int blue)
        {
            PixelStorage storage = new PixelStorage();
            storage.ImageData = new Bitmap(100, 80);

            storage.SetDataSizeInImage(size);

            Color sizePixel = storage.ImageData.GetPixel(3, 2);
            Assert.Equal(new int[] { red, green, blue }, new int[] { sizePixel.R, sizePixel.G, sizePixel.B });
            // No text was written, yet reading returns as many characters as the size pixel
            // claims.
            Assert.Equal(size, storage.GetDataFromImage().Length);
        }//end method

        [Theory]
        [InlineData(100, 80, 800)]
        [InlineData(50, 50, 300)]
        public void TextThatCannotBeStoredWhollyThrows(int width, int height, int length)
        {
            PixelStorage storage = new PixelStorage();
            storage.ImageData = new Bitmap(width, height);

            // Assert.Throws matches the exact type, so a subclass such as ArgumentException would
            // fail the test.
            Assert.Throws<Exception>(() => storage.SaveDataIntoImage(new string('x', length)));
        }//end method

        #endregion

        #region header storage

        [Fact]
        public void HeaderComesBackDecryptedAndIsNotStoredAsPlainText()
        {
            HeaderStorage storage = new HeaderStorage();
            storage.ImageData = SavedAndLoadedAsPng(new Bitmap(100, 80));

            storage.SetImageHeader("Secret header");

            Assert.Equal("Secret header", storage.GetImageHeader());
            // Only shows that the word is absent from the raw property bytes, not how they were
            // encoded.
            byte[] stored = storage.ImageData.GetPropertyItem(Utils.HEADER_ID).Value;
            Assert.DoesNotContain("Secret", Encoding.UTF8.GetString(stored));
        }//end method

        [Fact]
        public void ImageHeadersListTheHeaderItem()
        {
            HeaderStorage storage = new HeaderStorage();
            storage.ImageData = SavedAndLoadedAsPng(new Bitmap(100, 80));
            storage.SetImageHeader("Secret header");

            // Type 1 is the GDI+ byte-array type, and the whole string, including the two spaces,
            // must appear as written.
            Assert.Contains("ID 5050:  Type: 1", storage.GetImageHeaders());
        }//end method

        [Fact]
        public void HeaderIsSavedOnPngWithoutPropertyItems()
        {
            // a 1x1 PNG with no chunks but IHDR, IDAT and IEND
            byte[] plainPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR42mNgYGAAAAAEAAHI6uv5AAAAAElFTkSuQmCC");
            HeaderStorage storage = new HeaderStorage();
            storage.ImageData = new Bitmap(new MemoryStream(plainPng));

            storage.SetImageHeader("Secret header");

            Assert.Equal("Secret header", storage.GetImageHeader());
        }//end method

        [Fact]
        public void DecodingTextThatIsNotEncryptedGivesItBack()
        {
            // Text that was never encrypted comes back unchanged instead of raising an error.
            Assert.Equal("plain text", Utils.GetDecodedString("plain text"));
        }//end method

        #endregion
    }//end class
}
