/*
 * Runs a capture session: start it for a LensFacing camera with a correlation Guid, request
 * pictures, then end it; two properties report the capture state.
 */
using System;
using COREShared.CoreValue;

namespace CoreLogic.Interfaces
{
    public interface IPictureTaker
    {
        bool IsNotCapturing { get; }

        bool IsCurrentlyCapturing { get; }

        void StartCaptureSession(LensFacing cameraFacing, Guid correlationId);

        void RequestPicture();

        void EndCaptureSession();
    }
}
