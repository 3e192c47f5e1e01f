// The program loads the registrations of the assemblies that carry this mark.
[assembly: Pelvazo.Attributes.PublishedByPelvazo]
