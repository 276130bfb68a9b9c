/*
 * Photo requests on a LensFacing camera return void, so callers learn of the result by subscribing
 * to PictureCaptured, which is typed by PhotoEventHandler.
 */
using COREShared.CoreValue;

namespace CoreLogic.Interfaces
{
    public delegate void PhotoEventHandler(object sender, PhotoEventArgs args);

    public interface ICamera
    {
        void TakePhoto(LensFacing camera, string fileName = null, bool useLowestResolution = false);
        void TakePhoto(LensFacing camera);

        int GetFaceCount(LensFacing camera);

        event PhotoEventHandler PictureCaptured;
    }
}
