using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Resources;

// 
// 범용 어셈블리 정보입니다. 
// 다음을 통해서 특성 집합을 수정하십시오.
// 
[assembly:AssemblyTitle( "" )]
[assembly:AssemblyDescription( "" )]
[assembly:AssemblyConfiguration( "" )]
[assembly:AssemblyCompany( "" )]
[assembly:AssemblyProduct( "" )]
[assembly:AssemblyCopyright( "" )]
[assembly:AssemblyTrademark( "" )]
[assembly:AssemblyCulture( "" )]		
[assembly: AssemblyInformationalVersionAttribute("1.1.0")]
[assembly: AssemblyVersionAttribute("1.1.1351.18363")]
[assembly: AssemblyFileVersionAttribute("1.1.0.0")]
//
// AssemblyVersion Attribute는 다음과 같은 네 가지 값으로 구성됩니다. :
//
//       Major Version
//       Minor Version 
//       Build Number
//       Revision
//
