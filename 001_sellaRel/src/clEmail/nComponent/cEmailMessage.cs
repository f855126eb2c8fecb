/*
 * One e-mail message: subject, body and recipients. Messages read from the database by column
 * name also carry the name and local time their text may quote, and the address of the person
 * they are for, which is where the message goes when no recipient was added.
 */
using System;
using System.Collections.Generic;

namespace clEmail.nComponent
{
    public class cEmailMessage
    {
        public cEmailMessage()
        {
            Recipients = new List<cUserEmail>();
        }

        public string subject { get; set; }
        public string body { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public DateTime local_time { get; set; }

        public List<cUserEmail> Recipients { get; private set; }

        public void AddRecipient(cUserEmail recipient)
        {
            Recipients.Add(recipient);
        }
    }
}
