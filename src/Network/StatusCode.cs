/*
 * Converts a raw integer code into a StatusCode member, with fallbacks for values that have no
 * matching member.
 */
namespace Network {
    public static class StatusCodeUtil {
        public static StatusCode Change(int data) {
            StatusCode errorType;
            try {
                var value = data;
                // A value with a matching member is cast to it, and any other value becomes
                // UNKNOWN_ERROR. An exception from the check yields Non, which the message classes
                // here turn into a network error when a call fails.
                if(System.Enum.IsDefined(typeof(StatusCode), value)) {
                    errorType = (StatusCode) value;
                } else {
                    errorType = StatusCode.UNKNOWN_ERROR;
                }
            } catch(System.Exception) {
                errorType = StatusCode.Non;
            }
            return errorType;
        }
    }
}
