/*
 * Maps a product ID to fixed secret values for the encryption helpers. GetAES_Key supplies an AES
 * key, and the obsolete methods supply an AES IV and a Triple DES key and IV. Each method is a
 * chain of equality checks that returns a new BFSecureValue for a matching ID. An ID the method
 * does not list throws an exception, so callers must catch rather than test for null. The sets of
 * accepted IDs differ between methods, so an ID that resolves a key here can still throw in the IV
 * or Triple DES lookups.
 */
using ElvoRio;
using System;

namespace ElvoRio
{
    public static class BFEncryptionCommonKeys
    {
        /// <summary>
        /// This lookup accepts more IDs than any other method here, including Unknown and the two
        /// test IDs. It throws for any ID outside that list.
        /// </summary>
        public static BFSecureValue GetAES_Key(BFPublicEnums.BFProductID productID)
        {
            // Each branch constructs its own BFSecureValue, so two calls never return the same
            // instance.
            if (productID == BFPublicEnums.BFProductID.Unknown)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.ClipboardFusion)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.DisplayFusion)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.FileSeek)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.LogFusion)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.CloudShow)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.CloudShowManager)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.TrayStatus)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.VoiceBot)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.WallpaperFusion)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.RETIRED_iTunesFusion_RETIRED)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });

            // The test IDs have their own entries, so they resolve a key instead of reaching the
            // throw below.
            if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFToolsTest_DONOTUSE)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFToolsWinFormsTest_DONOTUSE)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });

            // The enum's ToString gives the member name, or the numeric value for an undefined ID,
            // so the message shows the value that failed to match.
            throw new Exception("Unknown Product: " + productID.ToString());
        }

        [Obsolete("You probably shouldn't be calling this method!", false)]
        public static BFSecureValue GetAES_IV_OBSOLETE(BFPublicEnums.BFProductID productID)
        {
            // Unknown, the test IDs and some product IDs that GetAES_Key accepts have no entry
            // here. Those IDs throw, so pairing this IV with that key only works for IDs listed in
            // both methods.
            if (productID == BFPublicEnums.BFProductID.ClipboardFusion)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.DisplayFusion)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.FileSeek)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.LogFusion)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.TrayStatus)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.VoiceBot)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.WallpaperFusion)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.RETIRED_iTunesFusion_RETIRED)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });

            throw new Exception("Unknown Product: " + productID.ToString());
        }

        [Obsolete("You probably shouldn't be calling this method!", false)]
        public static BFSecureValue Get3DES_Key_OBSOLETE(BFPublicEnums.BFProductID productID)
        {
            // Only two product IDs are handled here. Every other ID throws, including Unknown.
            if (productID == BFPublicEnums.BFProductID.DisplayFusion)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.LogFusion)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });

            throw new Exception("Unknown Product: " + productID.ToString());
        }

        [Obsolete("You probably shouldn't be calling this method!", false)]
        public static BFSecureValue Get3DES_IV_OBSOLETE(BFPublicEnums.BFProductID productID)
        {
            // Accepts exactly the same two IDs as Get3DES_Key_OBSOLETE, so a key and IV pair can
            // be looked up for either one.
            if (productID == BFPublicEnums.BFProductID.DisplayFusion)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            if (productID == BFPublicEnums.BFProductID.LogFusion)
                return new BFSecureValue(new Byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 });

            throw new Exception("Unknown Product: " + productID.ToString());
        }
    }
}
