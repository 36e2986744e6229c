/*
 * Holds the constants shared by header and pixel storage. It also wraps string encryption through
 * RijndaelEnhanced, which is built from ENCODING_SALT and ENCODING_VECTOR on every call.
 */
using System;

namespace ImageDataAdapter
{
    public class Utils
    {
        #region static variables

        /// <summary>
        /// These public static fields can be reassigned. Changing HEADER_ID or DATA_PIXEL_DENSITY
        /// after images are written stops this code from finding or reading their data.
        /// </summary>
        public static int HEADER_ID = 5050;

        //number of pixels to skip before storing data pixel
        public static int DATA_PIXEL_DENSITY = 10;

        public static string ENCODING_SALT = "YOUR_SALT_HERE";
        public static string ENCODING_VECTOR = "YOUR_IV_16_CHARS";


        #endregion


        #region methods
        //--------------------------------------------------------------------------
        public static string GetEncodedString(string textToEncode)
        {
            string result = string.Empty;
            // Any exception from Encrypt reaches the caller unchanged, which in SetImageHeader
            // means it is wrapped as a save failure.
            RijndaelEnhanced encdec = new RijndaelEnhanced(ENCODING_SALT, ENCODING_VECTOR);

            try
            {
                result = encdec.Encrypt(textToEncode);
            }//end try
            catch (Exception)
            {
                throw;

            } //end catch


            return result;
        }//end GetEncodedString()
        //--------------------------------------------------------------------------
        public static string GetDecodedString(string textToDecode)
        {
            string result = string.Empty;
            // If decryption fails, the input is returned as it is, so a header stored without
            // encryption still reads back as plain text.
            RijndaelEnhanced encdec = new RijndaelEnhanced(ENCODING_SALT, ENCODING_VECTOR);

            try
            {
                result = encdec.Decrypt(textToDecode);
            }//end try
            catch (Exception)
            {
                result = textToDecode;
            } //end catch


            return result;
        }//end method GetDecodedString()
        //--------------------------------------------------------------------------
        #endregion
    }
}
