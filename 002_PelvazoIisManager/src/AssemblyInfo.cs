using System;

public class AssemblyInfo
{
    public const string Company = "Northwind Software Company";

    public const string Product = "Northwind Analytics";

    public const string Copyright = "Copyright © Northwind Software Company 2016";

    public const string Trademark = "Northwind Analytics";

    public const string Version = "2026.7.313";

    public const string InformationalVersion = "2026.7.313+8fd2cd33469";
}
