/*
 * Stores a text header in an image's metadata property items under the id in Utils.HEADER_ID, and
 * reads it back. The image comes through ImageData and must be set before any call; while it is
 * null the methods do nothing and the getters return an empty string. SetImageHeader encrypts the
 * text with Utils.GetEncodedString and stores it as UTF-8 bytes, and GetImageHeader reverses those
 * steps with Utils.GetDecodedString. GetImageHeaders lists every property item as text for
 * inspection.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;

namespace ImageDataAdapter
{
    public class HeaderStorage
    {
        #region variables

        private Image imageData;

        #endregion


        #region exposed methods

        /// <summary>
        /// Scans every property item, so if several carry the header id the last one read wins;
        /// returns an empty string when none match. Any failure while reading the items is wrapped
        /// in a new exception, with the original kept as the inner exception.
        /// </summary>
        public string GetImageHeader()
        {
            string data = string.Empty;

            if (imageData != null)
            {
                try
                {
                    PropertyItem[] pItems = imageData.PropertyItems;
                    foreach (PropertyItem pItem in pItems)
                    {

			//Get only the Header Tag - Id 5050
                        if (pItem.Id == Utils.HEADER_ID)
                        {
                            data = Utils.GetDecodedString(Encoding.UTF8.GetString(pItem.Value));
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("Cannot Read Image Header", e);
                }
            }

            return data;
        }


        public string GetImageHeaders()
        {
            string data = string.Empty;
            if (imageData != null)
            {
                try
                {
                    PropertyItem[] pItems = imageData.PropertyItems;
                    foreach (PropertyItem pItem in pItems)
                    {
                        // Writes one line per item; values are decoded as ASCII, so bytes above
                        // 127 come out as question marks.
                        data = data + "ID " + pItem.Id + ":  Type: " + pItem.Type + " Len: " + pItem.Len + " Value: " + Encoding.ASCII.GetString(pItem.Value) + "\n";
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("Cannot Read Image Header", e);
                }
            }

            return data;
        }//end method



        public void SetImageHeader(string dataText)
        {

            if (imageData != null)
            {
                try
                {

                    byte[] byteData = Encoding.UTF8.GetBytes(Utils.GetEncodedString(dataText));
                    PropertyItem[] pItems = imageData.PropertyItems;
                    // PropertyItem has no public constructor, so the first existing item is reused
                    // as a template, or one is built through its non-public constructor when the
                    // image has none. Id, Type, Len and Value are all overwritten below before
                    // SetPropertyItem.
                    PropertyItem pItem = pItems.Length > 0 ? pItems[0] : (PropertyItem)Activator.CreateInstance(typeof(PropertyItem), true);
                    pItem.Id = Utils.HEADER_ID;
                    // Type 1 marks the value as an array of bytes.
                    pItem.Type = 1;
                    pItem.Len = byteData.Length;
                    pItem.Value = byteData;
                    imageData.SetPropertyItem(pItem);
                }
                catch (Exception e)
                {
                    throw new Exception("Cannot Save Image Header", e);
                }
            }

        }//end method

        #endregion

        #region properties

        public Image ImageData
        {
            get { return imageData; }
            set { imageData = value; }
        }

        #endregion
    }
}
