/*
 * Base for parsed responses. Subclasses implement AfterSetup, which ReceiveResponse runs after
 * parsing, and ToString uses Utility.ToDefaultString.
 */
using UnityEngine;
using Network;

namespace Miladex.Bfb.Network {
    public abstract class SwaggerBasedModel : IDataAfterSetup {
        public abstract void AfterSetup();

        protected SwaggerBasedModel() {
        }

        public override string ToString() {
            return Utility.ToDefaultString(this);
        }
    }


}
