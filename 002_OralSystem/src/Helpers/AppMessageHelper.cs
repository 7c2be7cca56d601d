/*
 * Declares only nested enums whose values act as message tokens, grouped by area such as cases,
 * charges, reservations or the warehouse, and holds no code.
 */
namespace OralSystem.Helpers
{
    /// <summary>
    /// Messenger tokens, one enum per area so that tokens never match across areas.
    /// </summary>
    public static class AppMessageHelper
    {
        public enum AccountMessageTypes { InsertedOrUpdate }

        /// <summary>
        /// No values are given, so members number from zero in the order written; inserting one
        /// renumbers those after it, which matters only where a token is stored or compared as an
        /// integer.
        /// </summary>
        public enum CaseMessageTypes { DeleteCompleted, InsertCompleted, TemplateSelected, UpdateCompleted }

        public enum ChargeMessageTypes { ChargeTypeUpdated, Delete, DeleteCompleted, InsertCompleted }

        public enum DisposalRecordMessageTypes { Delete, DisposalConfigUpdated, DisposalTypeUpdated, InsertCompleted, Save }

        public enum ExpendMessageTypes { ExpendTypeChanged }

        public enum FactoryMessageTypes { DeleteCompleted, InsertCompleted, UpdateCompleted }

        public enum PatientMessageTypes { AddPatientCompleted, ChangePatient }

        public enum PreChargeMessageTypes { Delete }

        public enum PrescriptionMessageTypes { DeleteCompleted, InsertCompleted, UpdateCompleted }

        public enum ReservationMessageTypes { DeleteCompleted, EventUpdated, InsertOrUpdateCompleted }

        public enum RevisitMessageTypes { DeleteCompleted, InsertOrUpdateCompleted }

        public enum ScreenageMessageTypes { Init }

        public enum TreatmentInfoMessageTypes { InsertedOrUpdate, SelectChangeed }

        public enum WarehouseMessageTypes { GoodsTypeUpdated, ProviderUpdated }
    }
}
