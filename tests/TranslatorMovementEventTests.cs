/*
 * Checks that MovementEvnBO.CopyTo(MovementEvent) followed by MovementEvent.CopyTo(MovementEvnBO)
 * carries every field of the business object there and back unchanged. It also checks that a
 * business object with no values set yields nulls on the contract.
 */
using System;
using BMS.DataContracts;
using BMS.MT;
using BMS.Translators;
using Xunit;

namespace BMS.Tests
{
    public class TranslatorMovementEventTests
    {
        [Fact]
        public void CopyTo_GivesBackTheBusinessObjectsFieldsThroughTheContract()
        {
            MovementEvnBO original = new MovementEvnBO();
            original.DOMAIN_ID.Value = "domain1";
            original.ID.Value = 42;
            original.IEN.Value = "1007";
            original.ADMISSION_IEN.Value = "88";
            original.TYPE_OF_MOVEMENT_CODE.Value = "2";
            original.TYPE_OF_MOVEMENT_CODE_SYSTEM.Value = "2.16.840.1.113883.6.1";
            original.TYPE_OF_MOVEMENT_CODE_SYSTEM_NAME.Value = "Movements";
            original.TYPE_OF_MOVEMENT_DISPLAY_NAME.Value = "Transfer";
            original.MOVEMENT_DATE.Value = new DateTime(2026, 3, 1, 8, 30, 0);
            original.ENTERED_DATE.Value = new DateTime(2026, 3, 1, 9, 0, 0);
            // Each Guid? field gets its own new GUID, so a mapping that swapped two of these
            // fields would give a mismatch.
            foreach (Field<Guid?> field in new[] { original.BED_UID, original.ENTERED_BY_UID, original.OLD_BED_UID, original.OLD_WARD_UID, original.PATIENT_UID, original.VISTA_SITE_UID, original.WARD_UID, original.ADMISSION_ID })
            {
                field.Value = Guid.NewGuid();
            }
            MovementEvent movementEvent = new MovementEvent();
            MovementEvnBO copy = new MovementEvnBO();

            original.CopyTo(movementEvent);
            movementEvent.CopyTo(copy);

            // The domain id is expected on the contract as WardId.root.
            Assert.Equal("domain1", movementEvent.WardId.root);
            foreach (var property in typeof(MovementEvnBO).GetProperties())
            {
                // Reads each property through dynamic to reach Value whatever the field's generic
                // type, so any property not carried both ways fails the test.
                Assert.Equal(((dynamic)property.GetValue(original)).Value, ((dynamic)property.GetValue(copy)).Value);
            }
        }

        [Fact]
        public void CopyTo_GivesNullsForFieldsWithoutValues()
        {
            MovementEvent movementEvent = new MovementEvent();

            // Checks a Guid-based, a coded, a date and a string member for null after copying an
            // empty object.
            new MovementEvnBO().CopyTo(movementEvent);

            Assert.Null(movementEvent.BedId);
            Assert.Null(movementEvent.MovementType);
            Assert.Null(movementEvent.EnteredDate);
            Assert.Null(movementEvent.Ien);
        }
    }
}
