using System;
using System.Runtime.Serialization;

namespace BMS.DataContracts
{
    /// <summary>
    /// A patient movement: an admission, transfer or discharge between wards and beds.
    /// </summary>
    [DataContract]
    public class MovementEvent
    {
        /// <summary>The movement's identifier.</summary>
        [DataMember]
        public Identifier Id { get; set; }

        /// <summary>The movement's internal entry number.</summary>
        [DataMember]
        public string Ien { get; set; }

        /// <summary>The kind of movement.</summary>
        [DataMember]
        public Concept MovementType { get; set; }

        /// <summary>When the movement took place.</summary>
        [DataMember]
        public DateTime? MovementDate { get; set; }

        /// <summary>When the movement was entered.</summary>
        [DataMember]
        public DateTime? EnteredDate { get; set; }

        /// <summary>Who entered the movement.</summary>
        [DataMember]
        public Identifier EnteredById { get; set; }

        /// <summary>The patient moved.</summary>
        [DataMember]
        public Identifier PatientId { get; set; }

        /// <summary>The site the movement was recorded at.</summary>
        [DataMember]
        public Identifier VistaSiteId { get; set; }

        /// <summary>The ward moved to.</summary>
        [DataMember]
        public Identifier WardId { get; set; }

        /// <summary>The bed moved to.</summary>
        [DataMember]
        public Identifier BedId { get; set; }

        /// <summary>The ward moved from.</summary>
        [DataMember]
        public Identifier OldWardId { get; set; }

        /// <summary>The bed moved from.</summary>
        [DataMember]
        public Identifier OldBedId { get; set; }

        /// <summary>The admission the movement belongs to.</summary>
        [DataMember]
        public Identifier AdmissionId { get; set; }

        /// <summary>The admission's internal entry number.</summary>
        [DataMember]
        public string AdmissionIen { get; set; }
    }
}
