namespace GarmeFen.Core
{
    /// <summary>
    /// Defines the name of an Email Template stored in the Email Template Service.
    /// The Code refers to the name of the Email Template.
    /// The Brand refers to the translation of the template e.g. en, fr.
    /// So for the name "Invite_en" the Code will refer to "Invite" and the Brand will refer to "en".
    /// For the name of "Invite" it means there is no translation (or brand) and will have no brand value.
    /// </summary>
    public class EmailTemplateInfo
    {
        private string _name;
        public string Id { get; set; }

        public string Name
        {
            get { return _name; }
            set
            {
                // Setting the same name is a no-op. Setting null when the name is already set
                // throws from Split.
                if (Name == value)
                {
                    return;
                }
                _name = value;
                // Only the first underscore splits. Example: "Invite_en_GB" gives Code "Invite"
                // and Brand "en_GB".
                var splitted = _name.Split(new[] { '_' }, 2);
                if (splitted.Length >= 1)
                {
                    Code = splitted[0];
                }
                // Brand is only set when an underscore is present, so going from "Invite_en" to
                // "Invite" keeps the old Brand "en".
                if (splitted.Length > 1)
                {
                    Brand = splitted[1];
                }
            }
        }
        public string Code { get; private set; }
        public string Brand { get; private set; }
    }
}
