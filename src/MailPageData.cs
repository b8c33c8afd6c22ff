/*
 * Keeps mails in arrival order with unique ids; Add scans the whole list, so each add costs one
 * pass.
 */
using System.Collections.Generic;
using GameDataField;

public class MailPageData
{
    public List<MailRowData> mails = new List<MailRowData>();

    // False for a mail already held.
    public bool Add(MailRowData mail)
    {
        if (mails.Exists(m => m.id == mail.id)) return false;
        mails.Add(mail);
        return true;
    }
}
