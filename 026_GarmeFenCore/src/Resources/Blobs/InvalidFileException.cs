/*
 * Factory methods build file-validation exceptions that each carry two messages: an English log
 * message with the details inline, and a localized message formatted from resource text. Callers
 * pick the factory that matches the failed check (size limit, extension, detected MIME type or
 * download safety) and throw the result.
 */
using Pelvazo.Attributes;
using Pelvazo.Exceptions;
using Pelvazo.Primitives;

namespace GarmeFen.Core.Resources.Blobs
{
    public class InvalidFileException : LocalizedException
    {
        public InvalidFileException(string logMessage, string advancedErrorMessage) : base(logMessage, advancedErrorMessage) { }

        /// <summary>
        /// The limit goes through ToReadableString in both messages, so the log text and the user
        /// text show the same value.
        /// </summary>
        public static InvalidFileException FileLargerThanAllowedLimit(string filename, SizeInMegabytes fileUploadLimit) => 
            new InvalidFileException($"File '{filename}' is larger than the current file upload limit of {fileUploadLimit.ToReadableString()}", string.Format(CoreResourceText.Error_FileLargerThanAllowedLimit, filename, fileUploadLimit.ToReadableString()));

        public static InvalidFileException UnsupportedFileExtension([NotNull] string extension) => 
            new InvalidFileException($"Unsupported file extension '{extension}'", string.Format(CoreResourceText.Error_UnsupportedFileUpload, extension));

        public static InvalidFileException UnexpectedMimeType(string detectedMimeType, string filename) =>
            new InvalidFileException($"Invalid file type '{detectedMimeType}' for file '{filename}'", string.Format(CoreResourceText.Error_MimeTypeValidationFailed, detectedMimeType, filename));

        /// <summary>
        /// Takes no arguments, so neither message names the rejected file or type.
        /// </summary>
        public static InvalidFileException UnsafeBlob() =>
            new InvalidFileException("Potentially unsafe blob: the detected file type or file extension is not supported for downloads", CoreResourceText.Error_PotentiallyUnsafeBlob);
    }
}
