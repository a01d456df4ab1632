/*
 * Punch is one time-clock entry: its date and type, optional cost centers, job and task, a note,
 * the punch times, the edit, add and delete flags, and an optional captured photo with a
 * verification level. Like the other models it converts to and from XML, with GetInstance
 * returning a default Punch for a null or empty string. Two methods read the stored integer
 * verification level. One maps it to a display category and the other to a user-facing sentence,
 * and both fall back to a neutral result when no level is set.
 */
using System;
using System.IO;

namespace ZalroTro.Presentation.Mobile
{
    public class Punch
    {
        /// <summary>
        /// Created once for the type and shared by GetInstance and Serialize.
        /// </summary>
        protected static readonly System.Xml.Serialization.XmlSerializer _serializer = new System.Xml.Serialization.XmlSerializer(typeof(Punch));

        public Guid ID { get; set; }

        public DateTime Date { get; set; }


        public int PunchType { get; set; }


        /// <summary>
        /// The five cost centers, job and task are nullable, so a punch can leave any of them
        /// unset.
        /// </summary>
        public int? CostCenter1 { get; set; }


        public int? CostCenter2 { get; set; }


        public int? CostCenter3 { get; set; }


        public int? CostCenter4 { get; set; }


        public int? CostCenter5 { get; set; }


        public int? Job { get; set; }


        public int? Task { get; set; }

        public string Note { get; set; }


        public DateTime TimePunch { get; set; }


        /// <summary>
        /// Nullable, unlike TimePunch, so it may be absent on a punch.
        /// </summary>
        public DateTime? ActualTimePunch { get; set; }


        public bool IsEdit { get; set; }


        public bool IsDelete { get; set; }


        public bool IsAdd { get; set; }

        public int EntryType { get; set; }

        public string Details { get; set; }
        public Guid? CapturedPhoto { get; set; }
        /// <summary>
        /// Stored as a plain int and cast to CapturedPhotoVerificationLevelType only in the two
        /// methods below. An int that matches none of their cases reaches their fallback return.
        /// </summary>
        public int? CapturedPhotoVerificationLevel { get; set; }
        public bool IsEdited { get; set; }
        public Punch()
        {
        }

        public static Punch GetInstance(string punchString)
        {
            StringReader sreader = null;

            if (String.IsNullOrEmpty(punchString))
            {
                return new Punch();
            }
            else
            {
                sreader = new StringReader(punchString);
                // XML that does not match the Punch shape makes Deserialize throw
                // InvalidOperationException.
                return (Punch) _serializer.Deserialize(sreader);
            }
        }

        public string Serialize()
        {
            StringWriter sw = new StringWriter();
            _serializer.Serialize(sw, this);
            return sw.ToString();
        }

        public Enums.CapturedPhotoVerificationLevelDisplay GetCapturedPhotoVerificationLevelDisplayTypeForFace()
        {
            // A punch with no verification level is shown as unknown.
            if (!CapturedPhotoVerificationLevel.HasValue)
                return Enums.CapturedPhotoVerificationLevelDisplay.Unkown;

            // The levels fall into three display groups. A confident match counts as Verified.
            // Medium or low confidence and no face detected count as Warning. A confident
            // non-match or a general error counts as Error. Missing-image cases count as Unkown.
            switch ((Enums.CapturedPhotoVerificationLevelType)CapturedPhotoVerificationLevel.Value)
            {
                case Enums.CapturedPhotoVerificationLevelType.MatchWithConfidence:
                    return Enums.CapturedPhotoVerificationLevelDisplay.Verified;
                case Enums.CapturedPhotoVerificationLevelType.MatchWithMediumConfidence:
                case Enums.CapturedPhotoVerificationLevelType.MatchWithLowConfidence:
                case Enums.CapturedPhotoVerificationLevelType.NoFaceDetected:
                    return Enums.CapturedPhotoVerificationLevelDisplay.Warning;
                case Enums.CapturedPhotoVerificationLevelType.NoMatchWithConfidence:
                case Enums.CapturedPhotoVerificationLevelType.GeneralError:
                    return Enums.CapturedPhotoVerificationLevelDisplay.Error;
                case Enums.CapturedPhotoVerificationLevelType.InvalidS3Object:
                case Enums.CapturedPhotoVerificationLevelType.SourceImageNotExisit:
                case Enums.CapturedPhotoVerificationLevelType.TargetImageNotExist:
                    return Enums.CapturedPhotoVerificationLevelDisplay.Unkown;
            }
           
           
           // Reached only by values that no case above lists.
           return Enums.CapturedPhotoVerificationLevelDisplay.Unkown;
        }

        public string GetCapturedPhotoVerificationLevelDisplayStringForFace()
        {
            // With no level there is no message, so an empty string is returned.
            if (!CapturedPhotoVerificationLevel.HasValue)
                return "";

            // Each level gets its own sentence, though the InvalidS3Object and
            // SourceImageNotExisit cases share the same wording.
            switch ((Enums.CapturedPhotoVerificationLevelType)CapturedPhotoVerificationLevel.Value)
            {
                case Enums.CapturedPhotoVerificationLevelType.MatchWithConfidence:
                    return "Photo successful matched";
                case Enums.CapturedPhotoVerificationLevelType.NoMatchWithConfidence:
                    return "Photo doesnt match with image on file";
                case Enums.CapturedPhotoVerificationLevelType.MatchWithMediumConfidence:
                    return "Photo Matched, but not completely sure";
                case Enums.CapturedPhotoVerificationLevelType.MatchWithLowConfidence:
                    return "Photo Not quite a match";
                case Enums.CapturedPhotoVerificationLevelType.InvalidS3Object:
                    return "There is no image on file to match the photo";
                case Enums.CapturedPhotoVerificationLevelType.NoFaceDetected:
                    return "No face detected on photo";
                case Enums.CapturedPhotoVerificationLevelType.GeneralError:
                    return "Something went wrong in reviewing this image";
                case Enums.CapturedPhotoVerificationLevelType.SourceImageNotExisit:
                    return "There is no image on file to match the photo";
                case Enums.CapturedPhotoVerificationLevelType.TargetImageNotExist:
                    return "Photo wasn't captured";
            }

            // Unlisted values also give an empty string, matching the no-level case.
            return "";
        }

    }
}
