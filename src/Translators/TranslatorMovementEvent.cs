/*
 * Maps a movement event between the middle-tier MovementEvnBO and the MovementEvent data contract
 * in both directions. Going out, each identifier is built by TranslatorUtils.BuildIdentifier from
 * the row's DOMAIN_ID and one UID column, and the movement type becomes one concept made from four
 * code columns. Coming back, identifier extensions are parsed as GUIDs and the domain is read only
 * from the event's own Id. A null value clears some columns and leaves others untouched, depending
 * on the field. Both methods are traced on entry and exit.
 */
using System;
using BMS.DataContracts;
using BMS.MT;
using MinoTia.Tracing;
using System.Reflection;

namespace BMS.Translators
{
    public static class TranslatorMovementEvent
    {
        /// <summary>
        /// This method will convert the MiddleTier Movement Business object to Movement Version of DataContract object
        /// </summary>
        /// <param name="movementEventBO"></param>
        /// <param name="movementEvent"></param>
        public static void CopyTo(this MovementEvnBO movementEventBO, MovementEvent movementEvent)
        {
            // The finally block below runs the exit trace with this start time whether or not a
            // property copy throws.
            DateTime startTime = DateTime.UtcNow;

            if (IWTrace.IsEntryEnabled)
            {
                IWTrace.Entry(MethodBase.GetCurrentMethod(), startTime);
            }
        
            try
            {
        
                // Every identifier below is built from the same DOMAIN_ID paired with a different
                // column.
                movementEvent.BedId = TranslatorUtils.BuildIdentifier(movementEventBO.DOMAIN_ID, movementEventBO.BED_UID);
                movementEvent.EnteredById = TranslatorUtils.BuildIdentifier(movementEventBO.DOMAIN_ID, movementEventBO.ENTERED_BY_UID);
                // A date, IEN or admission IEN that the business object has no value for is copied
                // as null.
                movementEvent.EnteredDate = movementEventBO.ENTERED_DATE.Value;
                movementEvent.Id = TranslatorUtils.BuildIdentifier(movementEventBO.DOMAIN_ID, movementEventBO.ID);
                movementEvent.Ien = movementEventBO.IEN.Value;
                movementEvent.MovementDate = movementEventBO.MOVEMENT_DATE.Value;
                // The four TYPE_OF_MOVEMENT columns are combined into one concept, and the reverse
                // method splits it back into code, codeSystem, codeSystemName and displayName.
                movementEvent.MovementType = TranslatorUtils.BuildConcept(movementEventBO.TYPE_OF_MOVEMENT_CODE, movementEventBO.TYPE_OF_MOVEMENT_CODE_SYSTEM, movementEventBO.TYPE_OF_MOVEMENT_CODE_SYSTEM_NAME, movementEventBO.TYPE_OF_MOVEMENT_DISPLAY_NAME);
                movementEvent.OldBedId = TranslatorUtils.BuildIdentifier(movementEventBO.DOMAIN_ID, movementEventBO.OLD_BED_UID);
                movementEvent.OldWardId = TranslatorUtils.BuildIdentifier(movementEventBO.DOMAIN_ID, movementEventBO.OLD_WARD_UID);
                movementEvent.PatientId = TranslatorUtils.BuildIdentifier(movementEventBO.DOMAIN_ID, movementEventBO.PATIENT_UID);
                movementEvent.VistaSiteId = TranslatorUtils.BuildIdentifier(movementEventBO.DOMAIN_ID, movementEventBO.VISTA_SITE_UID);
                movementEvent.WardId = TranslatorUtils.BuildIdentifier(movementEventBO.DOMAIN_ID, movementEventBO.WARD_UID);
                movementEvent.AdmissionId = TranslatorUtils.BuildIdentifier(movementEventBO.DOMAIN_ID, movementEventBO.ADMISSION_ID);
                movementEvent.AdmissionIen = movementEventBO.ADMISSION_IEN.Value;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                {
                    IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, startTime);
                }
            }
        }
        /// <summary>
        /// This method will convert the Movement Event DataContract to a Movement Event Business Object 
        /// </summary>
        /// <param name="movementEvent"></param>
        /// <param name="movementEventBO"></param>
        public static void CopyTo(this MovementEvent movementEvent, MovementEvnBO movementEventBO)
        {
            DateTime startTime = DateTime.UtcNow;

            if (IWTrace.IsEntryEnabled)
            {
                IWTrace.Entry(MethodBase.GetCurrentMethod(), startTime);
            }
        
            try
            {
        
                // For bed, old bed, old ward, ward and admission, a null identifier clears the stored
                // value, so a missing id means "none" rather than "leave unchanged".
                if (movementEvent.BedId != null)
                {
                    // Guid.Parse throws FormatException when an extension is not a GUID and
                    // ArgumentNullException when it is null, so every identifier that is present
                    // must carry a well-formed extension.
                    movementEventBO.BED_UID.Value = Guid.Parse(movementEvent.BedId.extension);
                }
                else
                {
                    movementEventBO.BED_UID.Value = null;
                }
                // Unlike bed and ward, a null EnteredById leaves ENTERED_BY_UID unchanged, and
                // PatientId and VistaSiteId behave the same way.
                if (movementEvent.EnteredById != null)
                {
                    movementEventBO.ENTERED_BY_UID.Value = Guid.Parse(movementEvent.EnteredById.extension);
                }
                // Dates and IENs are assigned directly, null included.
                movementEventBO.ENTERED_DATE.Value = movementEvent.EnteredDate;
                if (movementEvent.Id != null)
                {
                    // DOMAIN_ID comes only from Id.root and the roots of the other identifiers are
                    // never read, so with no Id the domain keeps its old value. When ParseAsInt
                    // returns 42, ID becomes 42. When it returns no value, DOMAIN_ID is still
                    // overwritten but ID keeps its previous value.
                    movementEventBO.DOMAIN_ID.Value = movementEvent.Id.root;
                    int? id = TranslatorUtils.ParseAsInt(movementEvent.Id.extension);
                    if (id.HasValue)
                    {
                        movementEventBO.ID.Value = id;
                    }
                }
                movementEventBO.IEN.Value = movementEvent.Ien;
                movementEventBO.MOVEMENT_DATE.Value = movementEvent.MovementDate;
                // A null MovementType leaves all four type columns unchanged instead of clearing
                // them.
                if (movementEvent.MovementType != null)
                {
                    movementEventBO.TYPE_OF_MOVEMENT_CODE.Value = movementEvent.MovementType.code;
                    movementEventBO.TYPE_OF_MOVEMENT_CODE_SYSTEM.Value = movementEvent.MovementType.codeSystem;
                    movementEventBO.TYPE_OF_MOVEMENT_CODE_SYSTEM_NAME.Value = movementEvent.MovementType.codeSystemName;
                    movementEventBO.TYPE_OF_MOVEMENT_DISPLAY_NAME.Value = movementEvent.MovementType.displayName;
                }
                if (movementEvent.OldBedId != null)
                {
                    movementEventBO.OLD_BED_UID.Value = Guid.Parse(movementEvent.OldBedId.extension);
                }
                else
                {
                    movementEventBO.OLD_BED_UID.Value = null;
                }
                if (movementEvent.OldWardId != null)
                {
                    movementEventBO.OLD_WARD_UID.Value = Guid.Parse(movementEvent.OldWardId.extension);
                }
                else
                {
                    movementEventBO.OLD_WARD_UID.Value = null;
                }
                if (movementEvent.PatientId != null)
                {
                    movementEventBO.PATIENT_UID.Value = Guid.Parse(movementEvent.PatientId.extension);
                }
                if (movementEvent.VistaSiteId != null)
                {
                    movementEventBO.VISTA_SITE_UID.Value = Guid.Parse(movementEvent.VistaSiteId.extension);
                }
                if (movementEvent.WardId != null)
                {
                    movementEventBO.WARD_UID.Value = Guid.Parse(movementEvent.WardId.extension);
                }
                else
                {
                    movementEventBO.WARD_UID.Value = null;
                }
                if (movementEvent.AdmissionId != null)
                {
                    movementEventBO.ADMISSION_ID.Value = Guid.Parse(movementEvent.AdmissionId.extension);
                }
                else
                {
                    movementEventBO.ADMISSION_ID.Value = null;
                }
                // AdmissionIen is copied separately from AdmissionId, null included, so the two
                // are written independently.
                movementEventBO.ADMISSION_IEN.Value = movementEvent.AdmissionIen;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                {
                    IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, startTime);
                }
            }
        }
    }
}
