/*
 * Turns a response's messages block into one display string. A null block reads the general
 * success resource, and an empty list reads the unexpected error resource. A single message yields
 * its description, and several yield a bulleted list.
 */
using DalviDex.Logic.Models;
using DalviDex.Logic.Models.Containers;
using DalviDex.Logic.Resources;
using DalviDex.Shared.Services.Contracts;
using System;
using System.Linq;

namespace DalviDex.Logic.Helpers
{
    internal class MessagesHelper
    {
        internal static string GetMessage(MessagesContainer result, ISettingsService settingsService)
        {
            if (result == null)
                return settingsService.GetResource("GeneralSuccessMessage");

            var first = result.Messages.FirstOrDefault();
            if (first == null)
                return settingsService.GetResource("UnexpectedErrorMessage");


            if (result.Messages.Count == 1)
                return first.Description;
            else
            {
                // Builds one line per message: descriptions A and B give "- A\r\n- B\r\n", which
                // keeps a trailing line break.
                var resultMessage = String.Empty;
                foreach (var message in result.Messages)
                {
                    resultMessage += "- " + message.Description + "\r\n";
                }
                return resultMessage;
            }
        }
    }
}
