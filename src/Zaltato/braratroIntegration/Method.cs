/*
 * Declares a read-only pair of an integer id and an expected output kind, the list of those kinds,
 * and a set of error codes in which zero means no error and each failure is a negative number.
 */
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Device.Settings;

namespace Zaltato.braratroIntegration
{
    internal struct Method
    {
        /// <summary>
        /// Both fields are set once by the constructor and cannot change afterwards.
        /// </summary>
        internal readonly int id;
        internal readonly TYPES outTypes;

        public Method(int id, TYPES outTypes)
        {
            this.id = id;
            this.outTypes = outTypes;
        }
    }

    internal enum TYPES
    {
        EMPTY,
        INT,
        STRING,
        DOUBLE,
        DATE,
        BOOL
    }

    internal enum ERRORS
    {
        eNoError = 0,

        eDataWrite = -1,
        eDataRead = -2,
        eDataSizeMoreBufferSize = -3,
        ePreambuleWrite = -4,
        eInvalidDeviceId = -5,
        eInvalidOutputParamsCount = -6,
        eInvalidReturnValue = -7,
        eInvalidReturnType = -8,
        eInvalidParamsCount = -9,
        eConnectionError = -10
    }
}
