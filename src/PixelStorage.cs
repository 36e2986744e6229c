/*
 * Hides a UTF-8 string in the green channel of a bitmap's pixels and reads it back. Pixels are
 * visited column by column, and one pixel in every Utils.DATA_PIXEL_DENSITY visited holds a byte.
 * Pixel (3,2) is never used for data because SetDataSizeInImage stores the byte count there, split
 * across its red, green and blue channels. GetDataFromImage reads the count back as the sum of
 * those channels, so reading works only with the density and skip rule used when saving.
 * LongOperationMax and LongOperationCurrent count the pixels visited, for progress reporting.
 */
using System;
using System.Text;
using System.Drawing;

namespace ImageDataAdapter
{
    public class PixelStorage
    {
        #region variables

        private Bitmap imageData;
        /// <summary>
        /// Both counters stay at -1 until an operation starts.
        /// </summary>
        private int longOperationMax = -1;
        private int longOperationCurrent = -1;



        #endregion

        #region exposed methods

        public string GetDataFromImage()
        {
            byte[] data = new byte[0];

            if (imageData != null)
            {

                try
                {
                    this.LongOperationMax = (imageData.Width * imageData.Height);
                    this.LongOperationCurrent = 0;

                    // Summing the size pixel's channels undoes SetDataSizeInImage; for example, a
                    // stored (255, 45, 0) gives 300 bytes.
                    int dataLength = imageData.GetPixel(3, 2).G + imageData.GetPixel(3, 2).B + imageData.GetPixel(3, 2).R;
                    data = new byte[dataLength];

                    int dataCount = 0;
                    for (int h = 0; h < imageData.Width; h++)
                    {
                        for (int v = 0; v < imageData.Height; v++)
                        {
                            Color pColor = imageData.GetPixel(h, v);
                            // Slots are chosen by the visit counter rather than by a coordinate,
                            // so with a density of 10 the data pixels fall at visits 0, 10, 20 and
                            // so on. The (3,2) check mirrors the one in SaveDataIntoImage and
                            // keeps both sides in step.
                            if (this.LongOperationCurrent % Utils.DATA_PIXEL_DENSITY == 0 && dataCount < data.Length && !(h == 3 && v == 2))
                            {
                                data[dataCount] = pColor.G;
                                dataCount++;
                            }
                            this.LongOperationCurrent = this.LongOperationCurrent + 1;
                        }
                    }

                }//end try
                catch (Exception e)
                {
                    throw new Exception("Cannot Read Image Pixels", e);
                }
            }

            // Bytes are decoded as UTF-8; when there is no image, an empty string is returned.
            return Encoding.UTF8.GetString(data);
        }

        public void SaveDataIntoImage(string dataText)
        {
            if (imageData != null)
            {
                //data to save into image
                byte[] data = Encoding.UTF8.GetBytes(dataText);

                this.LongOperationMax = (imageData.Size.Height * imageData.Size.Width);
                this.LongOperationCurrent = 0;

                int dataCount = 0;
                for (int h = 0; h < imageData.Width; h++)
                {
                    for (int v = 0; v < imageData.Height; v++)
                    {
                        // Uses the same selection rule as reading. On a 100x100 image the counter
                        // runs from 0 to 9999, and pixel (3,2) is visit 302, which is not a data
                        // slot anyway.
                        if (this.LongOperationCurrent % Utils.DATA_PIXEL_DENSITY == 0 && dataCount < data.Length && !(h == 3 && v == 2))
                        {

                            Color pColor = imageData.GetPixel(h, v);
                            imageData.SetPixel(h, v, this.HideByteInPixel(data[dataCount], pColor));
                            dataCount++;
                        }

                        this.LongOperationCurrent = this.LongOperationCurrent + 1;
                    }//end v

                }//end h


                // The check runs after the loop, so pixels already written keep their new green
                // values when it throws.
                if (dataCount < data.Length)
                {
                    throw new Exception("Cannot Save Data Larger Than Image");
                }
                // Counts above 765 throw here, after all data pixels have already been written.
                SetDataSizeInImage(dataCount);
            }
        }

        /// <summary>
        /// Fills red first, then green, then blue, each up to 255; for example, 600 becomes (255,
        /// 255, 90) and 0 becomes black. The pixel's original colour is replaced and its alpha
        /// becomes 255.
        /// </summary>
        public void SetDataSizeInImage(int dataSize)
        {
            //hide data size identifier values in (3,2)
            if (dataSize <= 255)
            {
                imageData.SetPixel(3, 2, Color.FromArgb(dataSize, 0, 0));

            }
            else if (dataSize > 255 && dataSize <= 510)
            {
                imageData.SetPixel(3, 2, Color.FromArgb(255, dataSize - 255, 0));
            }
            else if (dataSize > 510 && dataSize <= 765)
            {
                imageData.SetPixel(3, 2, Color.FromArgb(255, 255, dataSize - 510));
            }
            else if (dataSize > 765)
            {
                throw new Exception("Cannot Save Data Size Above 765");
            }
        }


        /// <summary>
        /// Only green carries data, and red and blue are kept. Alpha becomes 255 because the
        /// three-argument Color.FromArgb sets it.
        /// </summary>
        public Color HideByteInPixel(byte dataToHide, Color pixelColor)
        {
            int red = pixelColor.R;
            int green = dataToHide;
            int blue = pixelColor.B;

            return Color.FromArgb(red, green, blue);

        }//end method


        #endregion

        #region properties

        public Bitmap ImageData
        {
            get { return imageData; }
            set { imageData = value; }
        }


        public int LongOperationMax
        {
            get { return longOperationMax; }
            set { longOperationMax = value; }
        }

        public int LongOperationCurrent
        {
            get { return longOperationCurrent; }
            set { longOperationCurrent = value; }
        }

        #endregion

    }//end class
}
