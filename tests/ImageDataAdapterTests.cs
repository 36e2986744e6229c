using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Xunit;

namespace ImageDataAdapter.Tests
{
    // Images are 100x80: a height that does not end in 6 keeps pixel (3,2) off the data pixels.
    public class ImageDataAdapterTests
    {
        #region helpers

        private static Bitmap SavedAndLoadedAsPng(Bitmap image)
        {
            MemoryStream stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            return new Bitmap(stream);
        }//end method

        #endregion

        #region pixel storage

        [Fact]
        public void PixelTextComesBackAfterPngSaveAndLoad()
        {
            PixelStorage storage = new PixelStorage();
            storage.ImageData = new Bitmap(100, 80);

            storage.SaveDataIntoImage("Hidden in green");

            Assert.Equal(8000, storage.LongOperationMax);
            Assert.Equal(8000, storage.LongOperationCurrent);
            storage.ImageData = SavedAndLoadedAsPng(storage.ImageData);
            Assert.Equal("Hidden in green", storage.GetDataFromImage());
            Assert.Equal(storage.LongOperationMax, storage.LongOperationCurrent);
        }//end method

        [Theory]
        [InlineData(200, 200, 0, 0)]
        [InlineData(300, 255, 45, 0)]
        [InlineData(600, 255, 255, 90)]
        public void DataSizeIsSpreadOverRedGreenBlueOfPixel32(int size, int red, int green, int blue)
        {
            PixelStorage storage = new PixelStorage();
            storage.ImageData = new Bitmap(100, 80);

            storage.SetDataSizeInImage(size);

            Color sizePixel = storage.ImageData.GetPixel(3, 2);
            Assert.Equal(new int[] { red, green, blue }, new int[] { sizePixel.R, sizePixel.G, sizePixel.B });
            Assert.Equal(size, storage.GetDataFromImage().Length);
        }//end method

        [Fact]
        public void TextLongerThan765BytesIsCutAt765()
        {
            string text = new string('x', 700) + new string('y', 100);
            PixelStorage storage = new PixelStorage();
            storage.ImageData = new Bitmap(100, 80);

            storage.SaveDataIntoImage(text);

            Assert.Equal(Color.FromArgb(255, 255, 255).ToArgb(), storage.ImageData.GetPixel(3, 2).ToArgb());
            Assert.Equal(text.Substring(0, 765), storage.GetDataFromImage());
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
            byte[] stored = storage.ImageData.GetPropertyItem(Utils.HEADER_ID).Value;
            Assert.DoesNotContain("Secret", Encoding.UTF8.GetString(stored));
        }//end method

        [Fact]
        public void ImageHeadersListTheHeaderItem()
        {
            HeaderStorage storage = new HeaderStorage();
            storage.ImageData = SavedAndLoadedAsPng(new Bitmap(100, 80));
            storage.SetImageHeader("Secret header");

            Assert.Contains("ID 5050:  Type: 1", storage.GetImageHeaders());
        }//end method

        [Fact]
        public void SettingHeaderOnImageWithoutPropertyItemsThrows()
        {
            HeaderStorage storage = new HeaderStorage();
            storage.ImageData = new Bitmap(100, 80);

            Exception e = Assert.Throws<Exception>(() => storage.SetImageHeader("Secret header"));
            Assert.Equal("Cannot Save Image Header", e.Message);
        }//end method

        [Fact]
        public void DecodingTextThatIsNotEncryptedGivesItBack()
        {
            Assert.Equal("plain text", Utils.GetDecodedString("plain text"));
        }//end method

        #endregion
    }//end class
}
