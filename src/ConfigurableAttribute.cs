/*
 * An empty attribute, aliased project-wide so it is written [Marker].
 */
global using MarkerAttribute = ConfigurableAttribute;
using System;

public class ConfigurableAttribute : Attribute
{

}
