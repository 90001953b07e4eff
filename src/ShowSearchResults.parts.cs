using System;

// issue 4
public unsafe partial class ShowSearchResults
{
}
