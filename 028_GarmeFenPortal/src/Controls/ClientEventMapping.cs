/*
 * Pairs a client-side function name, and optional data, with the client event names it answers to;
 * each event name is built from one option item type's id and the control's client id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls
{
    public class ClientEventMapping
    {
        public ClientEventMapping(Control control, string function, params Type[] types)
        {
            Function = function;
            Data = null;
            // One name per type: an option id of 7 and a ClientID of ctl1 give itemAction7.ctl1.
            // The Select is lazy, so ClientID is read when the list is enumerated.
            ClientEventList = types.Select(t => $"itemAction{PelvazoOptionItemBase.OptionId(t)}.{control.ClientID}");
        }

        public ClientEventMapping(Control control, string function, object data, params Type[] types)
        {
            Function = function;
            Data = data;
            ClientEventList = types.Select(t => $"itemAction{PelvazoOptionItemBase.OptionId(t)}.{control.ClientID}");
        }

        public string Function { get; private set; }
        public object Data { get; private set; }
        public IEnumerable<string> ClientEventList { get; private set; }
    }
}
