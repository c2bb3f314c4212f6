/*
 * Base for messages whose replies parse into SwaggerBasedModel types. It adds parameter-string
 * formatting and typed response parsing with setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Miladex.Bfb.Network {


    public abstract class SwaggerBasedMessage : Message {
        protected SwaggerBasedMessage(Command command, Callback callback, CallbackErrorDialog callbackErrorDialog = null) : base(command, callback, callbackErrorDialog) {
        }

        protected string ToParamString(object o) {
            if (null == o) {
                return string.Empty;
            }

            if (o is DateTime) {
                // The "u" format writes the DateTime's value with a trailing Z and does not
                // convert it to UTC.
                return ((DateTime)o).ToString("u");
            }

            return Convert.ToString(o);
        }

        protected ResponseType ReceiveResponse<ResponseType> (IDictionary responseDict) where ResponseType : SwaggerBasedModel {
            ResponseType response = default(ResponseType);
            // AfterSetup runs only when FromJson reports success. Callers treat a null return as a
            // server error.
            if (JsonHelper.FromJson(responseDict, out response)) {
                response.AfterSetup();
            }

            return response;
        }
    }
}
