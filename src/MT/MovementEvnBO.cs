using System;

namespace BMS.MT
{
    /// <summary>
    /// A patient movement row.
    /// </summary>
    public class MovementEvnBO
    {
        /// <summary>The domain of the row's identifiers.</summary>
        public Field<string> DOMAIN_ID { get; } = new Field<string>();

        /// <summary>The movement's key.</summary>
        public Field<int?> ID { get; } = new Field<int?>();

        /// <summary>The movement's internal entry number.</summary>
        public Field<string> IEN { get; } = new Field<string>();

        /// <summary>The code of the kind of movement.</summary>
        public Field<string> TYPE_OF_MOVEMENT_CODE { get; } = new Field<string>();

        /// <summary>The code system of the kind of movement.</summary>
        public Field<string> TYPE_OF_MOVEMENT_CODE_SYSTEM { get; } = new Field<string>();

        /// <summary>The name of the code system of the kind of movement.</summary>
        public Field<string> TYPE_OF_MOVEMENT_CODE_SYSTEM_NAME { get; } = new Field<string>();

        /// <summary>The text shown for the kind of movement.</summary>
        public Field<string> TYPE_OF_MOVEMENT_DISPLAY_NAME { get; } = new Field<string>();

        /// <summary>When the movement took place.</summary>
        public Field<DateTime?> MOVEMENT_DATE { get; } = new Field<DateTime?>();

        /// <summary>When the movement was entered.</summary>
        public Field<DateTime?> ENTERED_DATE { get; } = new Field<DateTime?>();

        /// <summary>Who entered the movement.</summary>
        public Field<Guid?> ENTERED_BY_UID { get; } = new Field<Guid?>();

        /// <summary>The patient moved.</summary>
        public Field<Guid?> PATIENT_UID { get; } = new Field<Guid?>();

        /// <summary>The site the movement was recorded at.</summary>
        public Field<Guid?> VISTA_SITE_UID { get; } = new Field<Guid?>();

        /// <summary>The ward moved to.</summary>
        public Field<Guid?> WARD_UID { get; } = new Field<Guid?>();

        /// <summary>The bed moved to.</summary>
        public Field<Guid?> BED_UID { get; } = new Field<Guid?>();

        /// <summary>The ward moved from.</summary>
        public Field<Guid?> OLD_WARD_UID { get; } = new Field<Guid?>();

        /// <summary>The bed moved from.</summary>
        public Field<Guid?> OLD_BED_UID { get; } = new Field<Guid?>();

        /// <summary>The admission the movement belongs to.</summary>
        public Field<Guid?> ADMISSION_ID { get; } = new Field<Guid?>();

        /// <summary>The admission's internal entry number.</summary>
        public Field<string> ADMISSION_IEN { get; } = new Field<string>();
    }
}
