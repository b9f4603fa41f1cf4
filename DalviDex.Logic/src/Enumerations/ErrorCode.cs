/*
 * Numbers the error cases from API communication without gaps from 0 to 51; zero is TimeoutError,
 * so a default ErrorCode value reads as a timeout rather than as no error.
 */
namespace DalviDex.Logic.Enumerations
{
    /// <summary>
    /// Enumerador de los posibles errores durante la comunicación con el API.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// Tiempo de espera.
        /// </summary>
        TimeoutError = 0,
        ClientExists = 1,
        ValidationError = 2,
        UnknownError = 3,
        ClientNotRegistered = 4,
        CredentialsInvalid = 5,
        NoDataFound = 6,
        ErrorPublicKeyNull = 7,
        InvalidExternalResponse = 8,
        RequestNullError = 9,
        HeaderWhitoutSiteId = 10,
        WhitoutPublicToken = 11,
        /// <summary>
        /// Codes 12 to 14 cover missing or invalid site and device identifiers.
        /// </summary>
        ErrorSiteIdMissing = 12,
        ErorrSiteIdInvalid = 13,
        ErrorDeviceIdMissing = 14,
        /// <summary>
        /// Codes 15 to 18 cover duplicate records and failures while inserting, updating or
        /// deleting a record.
        /// </summary>
        ErrorRecordAlreadyExists = 15,
        ErrorInsertingRecord = 16,
        ErrorUpdatingRecord = 17,
        ErrorDeletingRecord =18,
        FailRegister = 19,
        RefreshTokenInvalid = 20,
        CityNotFound = 21,
        ErrorDateQueryGreatherThan = 22,
        ErrorDateQuerySmallerThan = 23,
        /// <summary>
        /// Codes 24 to 29 cover missing document, pocket, month or year fields and an invalid
        /// month.
        /// </summary>
        ErrorDocumentNumberMissing = 24,
        ErrorDocumentTypeMissing = 25,
        ErrorIdPocketMissing = 26,
        ErrorMonthInvalid = 27,
        ErrorMonthMissing = 28,
        ErrorYearMissing = 29,
        NotExistsTransactions = 30,
        ErrorAvailablePointsMissing = 31,
        ErrorCardNumberMissing = 32,
        ErrorStatusPasswordMissing = 33,
        ErrorStatusPasswordInvalid = 34,
        /// <summary>
        /// Codes 35 to 51 cover alliance and raffle redemption checks: missing items or points
        /// values, insufficient balance or codes, additional information problems, redemption
        /// insert, update and execution, and raffle numbers.
        /// </summary>
        ErrorAllianceMissing = 35,
        ErrorAllianceNotReedemable = 36,
        ErrorAlliancePointsValueMissing = 37,
        ErrorBalancePointsInsufficient = 38,
        ErrorQuantityCodesInsufficent = 39,
        ErrorAdditionalInformationMissing = 40,
        ErrorAdditionalInformationMissingQuantity = 41,
        ErrorAdditionalInformationMissingItem = 42,
        ErrorAdditionalInformationLength = 43,
        ErrorAdditionalInformationDataType = 44,
        ErrorInsertingRedemption = 45,
        ErrorUpdatingRedemption = 46,
        ErrorExecutingRedemption = 47,
        ErrorRaffleMissing = 48,
        ErrorRafflePointsValueMissing = 49,
        ErrorRaffleNumbersMissing = 50,
        ErrorRaffleNumbersInvalid = 51
    }
}
